// Stand-in for the namespace UPTX.Syntax of the maker's model-base library UPTX. The code imports
// the namespace but uses none of its types; this marker only lets the import resolve.
namespace UPTX.Syntax
{
    public static class SyntaxMarker
    {
    }
}
