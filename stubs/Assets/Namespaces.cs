// Stand-ins for namespaces of outside packages that the scripts import and use nothing of. An empty
// namespace exists only in the assembly that declares it, so src/Game.csproj compiles this file.
namespace UnityEngine.Purchasing { }
namespace UnityStandardAssets.Characters.FirstPerson { }
namespace UnityStandardAssets.Vehicles.Car { }
namespace UnityStandardAssets.Utility { }
namespace DG.Tweening { }
