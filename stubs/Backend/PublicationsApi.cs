namespace Backend { internal static class PublicationsApi { public static void Register(BackendServer server) {} } }
