// Stand-in for TextManipulators: only the namespace is imported by the code.
namespace TextManipulators { internal static class Marker { } }
