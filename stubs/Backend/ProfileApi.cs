namespace Backend { internal static class ProfileApi { public static void Register(BackendServer server) {} } }
