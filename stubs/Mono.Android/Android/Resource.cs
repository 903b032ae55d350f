// Stand-in of Mono.Android (the Android host), written for this project: the framework's own resource ids
// (the values are Android's).
namespace Android
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int Home = 0x0102002c;
            public const int Content = 0x01020002;
            public const int Text1 = 0x01020014;
            public const int Text2 = 0x01020015;
            public const int Title = 0x01020016;
            public const int Icon = 0x01020006;
            public const int List = 0x0102000a;
            public const int Message = 0x0102000b;
            public const int Button1 = 0x01020019;
            public const int Button2 = 0x0102001a;
            public const int Button3 = 0x0102001b;
        }

        public partial class Attribute
        {
            public const int StateChecked = 0x010100a0;
            public const int StateEnabled = 0x0101009e;
            public const int StatePressed = 0x010100a7;
            public const int StateSelected = 0x010100a1;
            public const int StateFocused = 0x0101009c;
            public const int SelectableItemBackground = 0x0101030e;
        }

        public partial class Color
        {
            public const int Transparent = 0x0106000d;
            public const int White = 0x0106000b;
            public const int Black = 0x0106000c;
        }
    }
}
