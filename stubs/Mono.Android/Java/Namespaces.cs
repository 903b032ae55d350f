// Stand-in of Mono.Android (the Android host), written for this project: namespaces that the app's files import
// without using any of their classes. Each holds one of its classes, empty, so that the import compiles.
namespace Java.Util
{
    public sealed partial class Locale : Java.Lang.Object
    {
    }
}

namespace Java.Util.Zip
{
    public partial class ZipFile : Java.Lang.Object
    {
    }
}

namespace Java.Net
{
    public sealed partial class URL : Java.Lang.Object
    {
    }
}

namespace Java.Lang.Reflect
{
    public sealed partial class Method : Java.Lang.Object
    {
    }
}

namespace Android.Nfc
{
    public sealed partial class NfcAdapter : Java.Lang.Object
    {
    }
}

namespace Android.Animation
{
    public partial class ValueAnimator : Java.Lang.Object
    {
    }
}

namespace Android.Runtime
{
    public partial class JavaObject : Java.Lang.Object
    {
    }
}
