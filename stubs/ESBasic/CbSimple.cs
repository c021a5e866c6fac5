// Stand-in for part of the ESBasic library, which no registry serves: written from this project's callers.
namespace ESBasic
{
    /// <summary>
    /// A method with no parameters and no return value.
    /// </summary>
    public delegate void CbSimple();
}
