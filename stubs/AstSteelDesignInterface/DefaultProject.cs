// Stand-in for the host's steel design interface library (AstSteelDesignInterface): the defaults
// section of the project-wide settings (the hole tolerance), as a number of the stand-in's defaults
// database (stubs/data/defaults.tsv, where the bolt definitions section 401 holds it).
namespace AstSteelDesignInterface
{
    public enum DefaultProject
    {
        Project = 401
    }
}
