// Stand-in for namespaces of outside libraries and of the maker's shared code that src only imports
// (`using ...;`) and nothing in this project declares. A namespace is visible from another assembly only
// through a public type, so each gets one public empty class that only anchors the namespace.
namespace DG.Tweening
{
    public static class NamespaceAnchor
    {
    }
}

namespace TabTale.Lib
{
    public static class NamespaceAnchor
    {
    }
}

namespace TabTale.UI
{
    public static class NamespaceAnchor
    {
    }
}

namespace ModularFramework.Core
{
    public static class NamespaceAnchor
    {
    }
}

namespace ZenmeNia
{
    public static class NamespaceAnchor
    {
    }
}

namespace CoreUtils.MVC
{
    public static class NamespaceAnchor
    {
    }
}

namespace PlayerDataSpec
{
    public static class NamespaceAnchor
    {
    }
}
