// Namespaces the game's scripts import from plug-ins and take nothing from.
namespace Protocol { }
namespace IFaceBookForUnity { }
namespace IPhone { }
namespace Engine.Utility { }
