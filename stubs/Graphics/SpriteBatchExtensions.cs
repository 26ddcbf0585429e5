// Stand-in for XNA 3.1's SpriteBlendMode, SaveStateMode and the SpriteBatch.Begin overloads
// that take them, and for Effect.Begin/End and EffectPass.Begin/End. Each hands on to
// MonoGame's SpriteBatch.Begin and EffectPass.Apply.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive
    }

    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public static class SpriteBatchExtensions
    {
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            spriteBatch.Begin(blendMode, sortMode, stateMode, Matrix.Identity);
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
        {
            BlendState blend = BlendState.AlphaBlend;
            if (blendMode == SpriteBlendMode.None)
                blend = BlendState.Opaque;
            if (blendMode == SpriteBlendMode.Additive)
                blend = BlendState.Additive;

            // The stateMode argument is ignored here: SaveState saves and restores nothing at End,
            // unlike XNA 3.1's SpriteBatch, which restored the device state.
            spriteBatch.Begin(sortMode, blend, null, null, null, null, transformMatrix);
        }

        public static void Begin(this Effect effect)
        {
        }

        public static void End(this Effect effect)
        {
        }

        public static void Begin(this EffectPass pass)
        {
            pass.Apply();
        }

        public static void End(this EffectPass pass)
        {
        }
    }
}
