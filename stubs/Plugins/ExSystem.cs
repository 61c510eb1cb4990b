// Stands in for the ex2D UI runtime's namespace, which src imports without taking a type from it.
namespace ExSystem { static class Namespace { } }   // a type makes the namespace visible to other assemblies
