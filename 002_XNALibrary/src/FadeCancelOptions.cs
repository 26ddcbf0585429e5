/*
 * Three named options, Source, Target and Current, with no behaviour here.
 */
namespace XNALibrary
{
    public enum FadeCancelOptions
    {
        Source,
        Target,
        Current
    }
}
