// Stands in for XNA 4's avatar types in Microsoft.Xna.Framework.GamerServices (AvatarDescription,
// AvatarRenderer, AvatarAnimation, IAvatarAnimation, AvatarBone, AvatarBodyType, AvatarExpression): descriptions
// carry a body type and a height, the renderer draws nothing, animations only advance their
// time and hold AvatarRenderer.BoneCount identity bone transforms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarBodyType
    {
        Female = 0,
        Male = 1,
    }

    public enum AvatarBone
    {
        Root = 0,
        BackLower = 1,
        BackUpper = 5,
        CollarLeft = 12,
        CollarRight = 16,
        ElbowLeft = 25,
        ElbowRight = 28,
    }

    public enum AvatarAnimationPreset
    {
        Stand0,
        Celebrate,
        Clap,
        Wave,
    }

    public enum AvatarRendererState
    {
        Loading,
        Ready,
        Unavailable,
    }

    public struct AvatarExpression
    {
    }

    public class AvatarDescription
    {
        const int DescriptionLength = 1021;
        static readonly Random random = new Random();

        readonly byte[] description;

        public AvatarDescription(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            description = (byte[])data.Clone();
        }

        AvatarDescription(AvatarBodyType bodyType, float height)
        {
            description = new byte[DescriptionLength];
            description[0] = (byte)bodyType;
            BitConverter.GetBytes(height).CopyTo(description, 1);
        }

        public byte[] Description
        {
            get { return (byte[])description.Clone(); }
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
                return CreateRandom(random.Next(2) == 0 ? AvatarBodyType.Female : AvatarBodyType.Male);
        }

        public static AvatarDescription CreateRandom(AvatarBodyType bodyType)
        {
            lock (random)
                return new AvatarDescription(bodyType, 1.36f + 0.24f * (float)random.NextDouble());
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

    public class AvatarRenderer : IDisposable
    {
        public const int BoneCount = 71;

        internal static readonly ReadOnlyCollection<Matrix> IdentityBones;
        static readonly ReadOnlyCollection<int> parentBones;

        static AvatarRenderer()
        {
            Matrix[] bones = new Matrix[BoneCount];
            int[] parents = new int[BoneCount];
            for (int i = 0; i < BoneCount; i++)
            {
                bones[i] = Matrix.Identity;
                parents[i] = i == 0 ? -1 : 0;
            }
            IdentityBones = new ReadOnlyCollection<Matrix>(bones);
            parentBones = new ReadOnlyCollection<int>(parents);
        }

        public AvatarRenderer(AvatarDescription avatarDescription)
            : this(avatarDescription, true)
        {
        }

        public AvatarRenderer(AvatarDescription avatarDescription, bool useLoadingEffect)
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
        public Vector3 AmbientLightColor { get; set; }
        public Vector3 LightColor { get; set; }
        public Vector3 LightDirection { get; set; }

        public AvatarRendererState State
        {
            get { return AvatarRendererState.Ready; }
        }

        public ReadOnlyCollection<Matrix> BindPose
        {
            get { return IdentityBones; }
        }

        public ReadOnlyCollection<int> ParentBones
        {
            get { return parentBones; }
        }

        public bool IsDisposed { get; private set; }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
        }

        public void Draw(IAvatarAnimation animation)
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public interface IAvatarAnimation
    {
        ReadOnlyCollection<Matrix> BoneTransforms { get; }
        TimeSpan CurrentPosition { get; set; }
        AvatarExpression Expression { get; }
        TimeSpan Length { get; }
        void Update(TimeSpan elapsedAnimationTime, bool loop);
    }

    public class AvatarAnimation : IAvatarAnimation
    {
        readonly TimeSpan length;
        TimeSpan currentPosition;

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            length = TimeSpan.FromSeconds(2);
        }

        public TimeSpan Length
        {
            get { return length; }
        }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set { currentPosition = value; }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return AvatarRenderer.IdentityBones; }
        }

        public AvatarExpression Expression
        {
            get { return new AvatarExpression(); }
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
