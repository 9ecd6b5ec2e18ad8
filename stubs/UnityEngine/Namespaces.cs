// Stand-in for the engine namespaces that src only imports (UnityEngine.Networking, .SceneManagement, .SocialPlatforms): nothing of them is used.
namespace UnityEngine.Networking { static class Imported { } }
namespace UnityEngine.SceneManagement { static class Imported { } }
namespace UnityEngine.SocialPlatforms { static class Imported { } }
