// Stand-in for namespaces of the maker's NC/drive data library that src/ imports but uses nothing
// of (UPDData.Extensions, UPDData.MessageHandler, UPDData.UX.ValueElement) and for the target of
// the alias UPDD (UPDData.UPData.UPDeviceData). Each holds one empty type so that it exists.

namespace UPDData.Extensions
{
    /// <summary>Keeps the namespace; nothing of it is used.</summary>
    public static class ExtensionsNamespace
    {
    }
}

namespace UPDData.MessageHandler
{
    /// <summary>Keeps the namespace; nothing of it is used.</summary>
    public static class MessageHandlerNamespace
    {
    }
}

namespace UPDData.UX.ValueElement
{
    /// <summary>Keeps the namespace; nothing of it is used.</summary>
    public static class ValueElementNamespace
    {
    }
}

namespace UPDData.UPData
{
    /// <summary>Target of the alias UPDD; nothing of it is used.</summary>
    public static class UPDeviceData
    {
    }
}
