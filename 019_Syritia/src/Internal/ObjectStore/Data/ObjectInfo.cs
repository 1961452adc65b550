/*
 * Describes one stored object by its instance id, parent id, name, index, switches and a type info
 * string. Its field values live in a FieldDictionary that each instance creates and keeps for its
 * whole life. Marking the object unresolved copies the type info into that dictionary under
 * "$typeInfo"; clearing the mark removes it.
 */
namespace Syritia.Internal.ObjectStore.Data {

    public sealed class ObjectInfo {

        private readonly FieldDictionary fields = new FieldDictionary();
        private int id;
        private int index;
        private string name;
        private int parentId;
        private short switches;
        private string typeInfo;
        private bool unresolved;

        public bool Unresolved {
            get {
                return unresolved;
            }
            set {
                // The string is copied at this moment, so TypeInfo must be set before Unresolved
                // is set to true. Later changes to TypeInfo do not reach the field until
                // Unresolved is set again.
                if (value) {
                    // Let the field 'typeInfo' hold a reference to the type info from the database.
                    fields.SetValue("$typeInfo", typeInfo);
                }
                else {
                    fields.Remove("$typeInfo");
                }

                unresolved = value;
            }
        }

        internal FieldDictionary Fields {
            get { return fields; }
        }

        public int InstanceId {
            get { return id; }
            set { id = value; }
        }

        public int ParentId {
            get { return parentId; }
            set { parentId = value; }
        }

        public string TypeInfo {
            get { return typeInfo; }
            set { typeInfo = value; }
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        public int Index {
            get { return index; }
            set { index = value; }
        }

        public short Switches {
            get { return switches; }
            set { switches = value; }
        }

    }

}
