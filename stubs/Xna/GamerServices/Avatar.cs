// Stands in for XNA 4's avatar types in Microsoft.Xna.Framework.GamerServices (AvatarDescription,
// AvatarRenderer, AvatarAnimation, IAvatarAnimation, AvatarBone, AvatarBodyType): descriptions
// carry a body type and a height, the renderer draws nothing, animations only advance their
// time and hold 71 identity bone transforms (an avatar's bone count).
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Ignores the description except for the null check and keeps nothing of it, unlike XNA's
    /// AvatarRenderer, which renders the avatar that the description sets out.
    /// </summary>
    public enum AvatarBodyType
    {
        Female = 0,
        Male = 1,
    }

    // Only named as a parameter type by the project, which uses none of its values.
    public enum AvatarBone
    {
    }

    public enum AvatarAnimationPreset
    {
        Stand0,
        Celebrate,
        Clap,
        Wave,
    }

    public class AvatarDescription
    {
        const int DescriptionLength = 1021;
        static readonly Random random = new Random();

        readonly byte[] description;

        AvatarDescription(AvatarBodyType bodyType, float height)
        {
            description = new byte[DescriptionLength];
            description[0] = (byte)bodyType;
            BitConverter.GetBytes(height).CopyTo(description, 1);
        }

        public bool IsValid
        {
            get { return description.Length == DescriptionLength && description[0] <= 1 && Height > 0; }
        }

        public AvatarBodyType BodyType
        {
            get { return description.Length > 0 && description[0] == 1 ? AvatarBodyType.Male : AvatarBodyType.Female; }
        }

        public float Height
        {
            get { return description.Length >= 5 ? BitConverter.ToSingle(description, 1) : 0f; }
        }

        public static AvatarDescription CreateRandom()
        {
            lock (random)
            {
                AvatarBodyType bodyType = random.Next(2) == 0 ? AvatarBodyType.Female : AvatarBodyType.Male;
                return new AvatarDescription(bodyType, 1.36f + 0.24f * (float)random.NextDouble());
            }
        }

        // A local profile's avatar: the same for the same gamertag.
        public static IAsyncResult BeginGetFromGamer(Gamer gamer, AsyncCallback callback, object state)
        {
            if (gamer == null)
                throw new ArgumentNullException("gamer");
            return StubAsyncResult.Run(delegate
            {
                Random seeded = new Random(gamer.Gamertag.GetHashCode());
                AvatarBodyType bodyType = seeded.Next(2) == 0 ? AvatarBodyType.Female : AvatarBodyType.Male;
                return new AvatarDescription(bodyType, 1.36f + 0.24f * (float)seeded.NextDouble());
            }, callback, state);
        }

        public static AvatarDescription EndGetFromGamer(IAsyncResult result)
        {
            return StubAsyncResult.End<AvatarDescription>(result);
        }
    }

    public class AvatarRenderer
    {
        const int BoneCount = 71;

        internal static readonly ReadOnlyCollection<Matrix> IdentityBones;

        static AvatarRenderer()
        {
            Matrix[] bones = new Matrix[BoneCount];
            for (int i = 0; i < BoneCount; i++)
                bones[i] = Matrix.Identity;
            IdentityBones = new ReadOnlyCollection<Matrix>(bones);
        }

        public AvatarRenderer(AvatarDescription avatarDescription)
        {
            if (avatarDescription == null)
                throw new ArgumentNullException("avatarDescription");
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public void Draw(IAvatarAnimation animation)
        {
        }
    }

    // The project only passes animations through it to AvatarRenderer.Draw.
    public interface IAvatarAnimation
    {
    }

    public class AvatarAnimation : IAvatarAnimation
    {
        readonly TimeSpan length;
        TimeSpan currentPosition;

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            // Ignores the preset, so every animation lasts two seconds, whereas XNA's preset
            // animations each have their own length.
            length = TimeSpan.FromSeconds(2);
        }

        public TimeSpan Length
        {
            get { return length; }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return AvatarRenderer.IdentityBones; }
        }

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            currentPosition += elapsedAnimationTime;
            if (currentPosition > length)
            {
                if (loop)
                    currentPosition = TimeSpan.FromTicks(currentPosition.Ticks % length.Ticks);
                else
                    currentPosition = length;
            }
        }
    }
}
