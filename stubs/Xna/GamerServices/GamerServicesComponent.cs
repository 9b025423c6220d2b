// Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent: each update
// signs in the local profile of every newly connected controller.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            SignedInGamer.RefreshSignIns();
            base.Update(gameTime);
        }
    }
}
