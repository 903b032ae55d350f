namespace Backend { internal static class MeetingsApi { public static void Register(BackendServer server) {} } }
