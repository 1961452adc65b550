/*
 * States of a file data engine: idle, reading, writing or closed.
 */
namespace Syritia.Internal.ObjectStore.Data.File
{
  enum EngineState
  {
    Idle,
    Reading,
    Writing,
    Closed
  }
}
