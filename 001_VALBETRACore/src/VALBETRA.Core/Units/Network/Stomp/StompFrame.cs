/*
 * Defines the STOMP command names as string constants, so code that builds or reads frames can
 * compare commands against one shared spelling.
 */
namespace VALBETRA.Core.Units.Network.Stomp
{
  public class StompFrame
  {
    public const string CONNECT = "CONNECT";
    public const string DISCONNECT = "DISCONNECT";
    public const string SUBSCRIBE = "SUBSCRIBE";
    public const string UNSUBSCRIBE = "UNSUBSCRIBE";
    public const string SEND = "SEND";
    public const string CONNECTED = "CONNECTED";
    public const string MESSAGE = "MESSAGE";
    public const string ERROR = "ERROR";
  }
}
