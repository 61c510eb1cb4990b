// Stands in for the Facebook SDK's MiniJSON namespace, which src imports without taking a type from it.
namespace Facebook.MiniJSON { static class Namespace { } }   // a type makes the namespace visible to other assemblies
