// Stand-in build aid: inside namespace RcpClientWrapperImport this hides System.Runtime.InteropServices.TypeIdentifier
// from the linked IRcpClientWrapper8.cs, because C# compilers ignore referenced types marked TypeIdentifier
// (embedded interop types) and the console could not see the interface otherwise.
namespace RcpClientWrapperImport
{
    internal sealed class TypeIdentifierAttribute : System.Attribute
    {
    }
}
