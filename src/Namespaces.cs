// Namespaces that the game's files import without taking a type from them.
namespace com.quavarex.services { }
namespace com.quavarex.services.model { }
namespace Blocksters.Terrain.bridge { }
namespace Blocksters.Terrain.magic { }
namespace Blocksters.Terrain.block { }
