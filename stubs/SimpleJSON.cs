// Stands in for the JSON library: only the namespace that OneSignalPlatform.cs imports.
namespace SimpleJSON
{
}
