// Stand-in for XNA 3.1's GraphicsDevice.RenderState, with the alpha-test and stencil states
// that the game sets. Stencil and colour-write settings are handed on to MonoGame's
// DepthStencilState and BlendState; MonoGame has no fixed-function alpha test, so
// AlphaTestEnable and ReferenceAlpha are only kept.
using System.Runtime.CompilerServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public class RenderState
    {
        private readonly GraphicsDevice device;
        private ColorWriteChannels colorWriteChannels = ColorWriteChannels.All;
        private bool stencilEnable;
        private CompareFunction stencilFunction = CompareFunction.Always;
        private StencilOperation stencilPass = StencilOperation.Keep;
        private int referenceStencil;

        public RenderState(GraphicsDevice device)
        {
            this.device = device;
        }

        public bool AlphaTestEnable { get; set; }

        public int ReferenceAlpha { get; set; }

        public ColorWriteChannels ColorWriteChannels
        {
            get { return colorWriteChannels; }
            set { colorWriteChannels = value; ApplyBlend(); }
        }

        public bool StencilEnable
        {
            get { return stencilEnable; }
            set { stencilEnable = value; ApplyStencil(); }
        }

        public CompareFunction StencilFunction
        {
            get { return stencilFunction; }
            set { stencilFunction = value; ApplyStencil(); }
        }

        public StencilOperation StencilPass
        {
            get { return stencilPass; }
            set { stencilPass = value; ApplyStencil(); }
        }

        public int ReferenceStencil
        {
            get { return referenceStencil; }
            set { referenceStencil = value; ApplyStencil(); }
        }

        private void ApplyBlend()
        {
            // Replaces any earlier blend mode with One/InverseSourceAlpha blending, whereas XNA's
            // RenderState changes only the colour write mask here.
            device.BlendState = new BlendState
            {
                ColorSourceBlend = Blend.One,
                AlphaSourceBlend = Blend.One,
                ColorDestinationBlend = Blend.InverseSourceAlpha,
                AlphaDestinationBlend = Blend.InverseSourceAlpha,
                ColorWriteChannels = colorWriteChannels
            };
        }

        private void ApplyStencil()
        {
            // Also turns depth testing off and resets any unlisted stencil settings; XNA's
            // RenderState leaves those states as they were.
            device.DepthStencilState = new DepthStencilState
            {
                DepthBufferEnable = false,
                StencilEnable = stencilEnable,
                StencilFunction = stencilFunction,
                StencilPass = stencilPass,
                ReferenceStencil = referenceStencil
            };
        }
    }

    public static class RenderStateExtensions
    {
        private static readonly ConditionalWeakTable<GraphicsDevice, RenderState> states = new ConditionalWeakTable<GraphicsDevice, RenderState>();

        extension(GraphicsDevice device)
        {
            public RenderState RenderState
            {
                get { return states.GetValue(device, d => new RenderState(d)); }
            }
        }
    }
}
