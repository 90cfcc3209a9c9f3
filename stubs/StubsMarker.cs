namespace TorbeRo { internal static class StubsMarker { } }
