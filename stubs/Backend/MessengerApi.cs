namespace Backend { internal static class MessengerApi { public static void Register(BackendServer server) {} } }
