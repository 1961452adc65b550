/*
 * Hands out ids from two counters: persistent ids start at 1 and Initialize can move them, while
 * transient ids start at int.MinValue and stay negative for the first 2^31 calls.
 */
namespace Syritia.Internal.ObjectStore.Data {

    public sealed class IdGenerator : IGenerator {

        private int nextId = 1;
        private int transientId = int.MinValue;

        public int CreateId() {
            return nextId++;
        }

        public int CreateTransientId() {
            return transientId++;
        }

        public int Id {
            get { return nextId; }
        }

        public void Initialize(int id) {
            nextId = id;
        }

        public void Reset() {
            nextId = 1;
            transientId = int.MinValue;
        }

    }

}
