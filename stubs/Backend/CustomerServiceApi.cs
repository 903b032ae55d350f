namespace Backend { internal static class CustomerServiceApi { public static void Register(BackendServer server) {} } }
