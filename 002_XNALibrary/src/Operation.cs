/*
 * Two named options, Load and Save, with no behaviour here.
 */
namespace XNALibrary
{
    public enum Operation
    {
        Load,
        Save
    }
}
