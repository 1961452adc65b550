using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Model
{
    /// <summary>
    /// A reference to another AutomationObject. We use a class to get proper handling of shared references and circular references, which slows down load and save.
    /// </summary>
    [Serializable]
    public sealed class ObjectReference : ObjRefBase, IInt32Id, ITypeCodeValue, IContextCloneable, IStringId
    {
        /// <summary>
        /// Holds either the resolved AutomationObject, an unresolved Int32Id or StringId, or a path
        /// string after deserialization. It is null for an empty reference.
        /// </summary>
        private object theObject;

        /// <inheritdoc />
        public object Value
        {
            get
            {
                return Object;
            }
        }

        /// <summary>
        /// Gets the referenced object.
        /// </summary>
        /// <value>The object, or <c>null</c> if none is referenced.</value>
        public AutomationObject Object
        {
            get
            {
                AutomationObject result = theObject as AutomationObject;

                // Anything other than an object is an unresolved id. The reference is resolved
                // lazily on first access and replaced in place when that succeeds. If resolution
                // fails, null is returned and the id is kept for a later try.
                if (result == null && theObject != null)
                {
                    ResolveReference();

                    result = theObject as AutomationObject;
                }

                return result;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectReference"/> to represent an empty reference.
        /// </summary>
        /// <param name="parent">The owner of the reference.</param>
        public ObjectReference(AutomationObject parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectReference"/> class.
        /// </summary>
        /// <param name="original">The original.</param>
        /// <param name="parent">The parent.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="original"/> is <c>null</c>.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Checked by framework/user code.")]
        public ObjectReference(ObjectReference original, AutomationObject parent)
            : base(parent)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            // Force the resolution of the reference now - For example during a
            // transaction rollback, there may not be any storage to resolve from,
            // and we have to have the referenced object available in memory.
            original.ResolveReference();

            // Both references now share the same target, or the same id if it could not be
            // resolved.
            this.theObject = original.theObject;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectReference"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="value">The value.</param>
        public ObjectReference(AutomationObject parent, Int32Id value)
            : base(parent)
        {
            this.theObject = value;

            // An id-based reference starts unresolved and is registered as such so it can be
            // resolved later.
            this.OnUnresolved();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectReference"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="value">The value.</param>
        public ObjectReference(AutomationObject parent, StringId value)
            : base(parent)
        {
            this.theObject = value;

            this.OnUnresolved();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectReference"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="obj">The obj.</param>
        public ObjectReference(AutomationObject parent, AutomationObject obj)
            : base(parent)
        {
            // Validate runs before the field is set, so a rejected object never becomes the
            // target.
            Validate(obj);

            this.theObject = obj;
            UpdateCatalogRegistration(obj);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectReference"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="objectId">The object unique 64-bit identifier.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by parameter assignment")]
        public ObjectReference(AutomationObject parent, long objectId)
            : base(parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // The 64-bit id is resolved at once through the parent's store. A null result is
            // passed to Validate.
            AutomationObject obj = parent.ObjectStore.ObjectManager.GetObject(objectId);

            Validate(obj);

            this.theObject = obj;
            UpdateCatalogRegistration(obj);
        }

        private ObjectReference(SerializationInfo info, StreamingContext context)
            : base(info)
        {
            // The stored value may be an object, an id, or a relative path string written by
            // GetObjectData.
            this.theObject = info.GetValue("theObject", typeof(object));
        }

        /// <inheritdoc />
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            base.GetObjectData(info, context);

            // The streaming context must carry a SerializationContext; any other context type
            // causes an invalid cast.
            IObject rootObject = ((SerializationContext)context.Context).RootObject;

            AutomationObject alreadyCopiedObject = this.theObject as AutomationObject;

            if (alreadyCopiedObject != null)
            {
                // A target inside the subtree being serialized is written as an object, so the
                // copy can point to its own copy. A target outside it is written as a path
                // relative to the parent, so it can be resolved later.
                if (rootObject != null && rootObject.IsDescendant(alreadyCopiedObject))
                {
                    info.AddValue("theObject", alreadyCopiedObject);
                }
                else
                {
                    info.AddValue("theObject", ObjectPath.ToString(this.Parent.GetRelativePath(alreadyCopiedObject)));
                }
            }
            else
            {
                // An unresolved id or a null is written as it stands.
                info.AddValue("theObject", this.theObject);
            }
        }

        /// <summary>
        /// Returns a string representation of the reference.
        /// </summary>
        /// <returns>Instance Id as a string for local objects, otherwise eg. part:instanceId#rootName</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by parameter assignment")]
        public override string ToString()
        {
            if (this.theObject != null)
            {
                if (this.theObject is Int32Id)
                {
                    Int32Id loi = (Int32Id)this.theObject;
                    return loi.ToString();
                }

                if (this.theObject is StringId)
                {
                    StringId loaids = (StringId)this.theObject;
                    return loaids.ToString();
                }

                // From here the target is an object, so this.Object does not trigger a lookup.
                if (this.Object.IsTransient)
                {
                    return ObjectPath.ToString(this.Object.GetAbsolutePath());
                }

                Stack<int> relPath = new Stack<int>();

                // Push path in reverse order to be able to pop
                if (!object.ReferenceEquals(this.Parent.Part, this.Object.Part))
                {
                    for (AutomationObject po = this.Object.Part; po != null; po = po.Part)
                    {
                        relPath.Push(po.InstanceId);
                    }
                }

                int id = this.Object.InstanceId;
                // The root name is added only for a target in another root. Example: parts 2 and 5
                // in root R give "2:5:id#R".
                string rootName = object.ReferenceEquals(this.Parent.Root, this.Object.Root) ? null : this.Object.Root.Name;

                // Easy test - no root, no part but the object itself
                if (rootName == null && 0 == relPath.Count)
                {
                    return id.ToString(CultureInfo.InvariantCulture);
                }

                StringBuilder sb = new StringBuilder();

                while (0 < relPath.Count)
                {
                    sb.Append(relPath.Pop());
                    sb.Append(":");
                }

                sb.Append(id);

                if (rootName != null)
                {
                    sb.Append("#");
                    sb.Append(rootName);
                }

                return sb.ToString();
            }

            return null;
        }

        /// <inheritdoc />
        public override bool DoResolve()
        {
            AutomationObject result = null;

            // Unlike ResolveReference, this uses GetObject and ignores the module path of an
            // Int32Id.
            if (this.theObject != null && !(this.theObject is AutomationObject))
            {
                if (theObject is Int32Id)
                {
                    Int32Id loi = (Int32Id)this.theObject;

                    result = GetObject(loi.Root, loi.Id);

                    if (result != null)
                    {
                        this.theObject = result;
                    }
                }
                else
                {
                    StringId srbo = (StringId)this.theObject;

                    result = GetObject(srbo.Id);

                    if (result != null)
                    {
                        this.theObject = result;
                    }
                }
            }

            // This returns false when the target was already an object or the reference was empty,
            // because result is only set by a lookup.
            return result != null;
        }

        /// <summary>
        /// Returns the hash code for the object.
        /// </summary>
        /// <returns>The hash code.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1303:Do not pass literals as localized parameters", MessageId = "System.String.Format(System.IFormatProvider,System.String,System.Object[])", Justification = "Assert or debug only")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by parameter assignment")]
        public override int GetHashCode()
        {
            // The hash uses only the owner, so it stays the same whether or not the reference has
            // been resolved, and equal references hash alike.
            int hc = this.Parent.GetHashCode();

            return hc;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if equal; otherwise, <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by parameter assignment")]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            ObjectReference msobj = obj as ObjectReference;
            // Equality resolves both sides and compares the target and owner by identity, so two
            // unresolved references to a missing object are equal when their owners match.
            return msobj != null && object.ReferenceEquals(this.Object, msobj.Object) && object.ReferenceEquals(this.Parent, msobj.Parent);
        }

        /// <summary>
        /// A custom clone method for cloning an ObjectReference.
        /// </summary>
        /// <param name="original">The object reference instance to clone.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The cloned object.</returns>
        public static ObjectReference Clone(ObjectReference original, AutomationObject parent)
        {
            if (!(original != null))
            {
                return null;
            }

            return new ObjectReference(original, parent);
        }

        /// <summary>
        /// Manages the replacement of an existing reference, as well as attaching consumers.
        /// </summary>
        /// <param name="consumer">The referencing object (eg. "this") (must not be <c>null</c>).</param>
        /// <param name="objRef">A reference to the database representation of the reference (a field in most cases).</param>
        /// <param name="newSupplier">The new supplier (may be <c>null</c>, in which case the reference is cleared).</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by parameter assignment")]
        public static void Set(AutomationObject consumer, ref ObjectReference objRef, AutomationObject newSupplier)
        {
            if (consumer == null)
            {
                throw new ArgumentNullException("consumer");
            }

            if (!consumer.IsValid)
            {
                throw new ArgumentException("The consumer is invalid.", "consumer");
            }

            // Reading Object may resolve, and therefore load, the old supplier just so it can be
            // detached.
            AutomationObject currentSupplier = objRef != null ? objRef.Object : null;
            if (currentSupplier != null) // Was not nullified due to boken link
            {
                currentSupplier.DetachConsumer(consumer);
            }

            if (newSupplier != null)
            {
                objRef = new ObjectReference(consumer, newSupplier);

                // Only create a consumer link if both supplier and consumer are in the same database
                // For references to different databases, it is up to the developer to manually handle
                // consistency, by managing both ends of the reference - eg. by use of "back-references".
                if (object.ReferenceEquals(newSupplier.Root, objRef.Parent.Root))
                {
                    newSupplier.AttachConsumer(consumer);
                }
            }
            else
            {
                // Passing a null supplier clears the field, so a stale reference is never left
                // behind.
                objRef = null;
            }
        }

        /// <summary>
        /// Gets the supplier object of the reference.
        /// </summary>
        /// <param name="objRef">A reference to the database representation of reference (a field in most cases).</param>
        /// <returns>The supplier, or <c>null</c> if none.</returns>
        public static AutomationObject Get(ObjectReference objRef)
        {
            if (!(objRef != null))
            {
                return null;
            }

            return objRef.Object;
        }

        /// <summary>
        /// Read the value from the storage.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <returns>The value we just read.</returns>
        public static ObjectReference Read(AutomationObject parent, IFieldReader reader, string name)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            return reader.ReadValue<ObjectReference>(name);
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public static void Write(IFieldWriter writer, string name, ObjectReference value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // A null reference is not written at all, so the field is absent from storage rather
            // than stored empty.
            if (value != null)
            {
                writer.Write(name, value);
            }
        }

        /// <summary>
        /// Called by framework code when the destination of a reference is removed.
        /// </summary>
        /// <param name="destinationRef">The reference being removed.</param>
        /// <param name="removeRoot">The remove root that is being removed (or <c>null</c>).</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by parameter assignment")]
        public static void OnSourceRemoved(ObjectReference destinationRef, AutomationComposite removeRoot)
        {
            if (destinationRef != null)
            {
                AutomationObject obj = destinationRef.Object;

                if (obj != null)
                {
                    // When the removal covers the supplier itself or its subtree, the link goes
                    // away with it and no detach is needed. Otherwise the supplier would keep a
                    // consumer that no longer exists.
                    if (removeRoot == null || (!object.ReferenceEquals(removeRoot, obj) && !removeRoot.IsDescendant(obj)))
                    {
                        obj.DetachConsumer(destinationRef.Parent);
                    }
                }
            }
        }

        /// <summary>
        /// Method is called on the source referenced by the reference during a move operation.
        /// </summary>
        /// <param name="destinationRef">The destination ref.</param>
        /// <returns>The meant interpretation is that &quot;the consumer gets whatever the supplier becomes&quot;...</returns>
        public static ObjectReference OnSourceMoved(ObjectReference destinationRef)
        {
            // The reference is kept as it is, so the consumer follows the supplier to its new
            // place.
            return destinationRef;
        }

        /// <summary>
        /// Handles the resolution of the reference.
        /// </summary>
        /// <param name="copyRoot">The copy root.</param>
        /// <param name="copy">The object.</param>
        /// <param name="originalRoot">The original root.</param>
        /// <param name="originalRef">The original.</param>
        /// <returns>The new reference if any.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Validation down a group should be clear")]
        public static ObjectReference OnResolveReference(AutomationObject copyRoot, AutomationObject copy, AutomationObject originalRoot, ObjectReference originalRef)
        {
            if (copyRoot == null)
            {
                throw new ArgumentNullException("copyRoot");
            }

            if (copy == null)
            {
                throw new ArgumentNullException("copy");
            }

            if (originalRoot == null)
            {
                throw new ArgumentNullException("originalRoot");
            }

            ObjectReference newBroken = null;

            if (originalRef != null)
            {
                AutomationObject originalObj = originalRef.Object;

                if (originalObj != null)
                {
                    // The target's equivalent is looked up in the copied tree. If there is none,
                    // null is returned and the copy gets no reference.
                    AutomationObject toBeReferenced = GetEquivalent(originalRoot, originalObj, copyRoot);

                    if (toBeReferenced != null)
                    {
                        // we have a match, hook into the the associations:
                        if (object.ReferenceEquals(toBeReferenced.Parent.Root, copy.Root))
                        {
                            toBeReferenced.AttachConsumer(copy);
                        }

                        newBroken = new ObjectReference(copy, toBeReferenced);
                    }
                }
            }

            return newBroken;
        }

        /// <summary>
        /// Determines whether the specified <see cref="ObjectReference"/>s are equals.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        /// <returns><c>true</c> if the specified objects are equal; otherwise, <c>false</c>.</returns>
        public static bool operator ==(ObjectReference left, ObjectReference right)
        {
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }

            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null))
            {
                return false;
            }

            // Both sides are resolved, which may load objects; equality is by target only, unlike
            // Equals, which also compares owners.
            return object.ReferenceEquals(left.Object, right.Object);
        }

        /// <summary>
        /// Determines whether the specified <see cref="ObjectReference"/>s are not equals.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        /// <returns><c>true</c> if the specified objects are not equal; otherwise, <c>false</c>.</returns>
        public static bool operator !=(ObjectReference left, ObjectReference right)
        {
            return !(left == right);
        }

        /// <inheritdoc />
        public short TypeCode   // 60 = persistent object identifier, 62 = transient (version-aware)
        {
            get
            {
                AutomationObject obj = this.theObject as AutomationObject;

                if (obj != null)
                {
                    if (!obj.IsTransient)
                    {
                        // An unresolved id reports its own type code, and an empty reference or a
                        // path string reports 0.
                        return 60;
                    }

                    return 62;
                }

                ITypeCodeValue typeCodeValue = this.theObject as ITypeCodeValue;
                if (typeCodeValue != null) // Catchall for (StringId) etc...
                {
                    return typeCodeValue.TypeCode;
                }

                return 0;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Checked by parameter assignment.")]
        private void ResolveReference()
        {
            AutomationObject result = this.theObject as AutomationObject;

            if (result == null && this.theObject != null)
            {
                if (this.theObject is Int32Id)
                {
                    Int32Id loi = (Int32Id)this.theObject;

                    // This resolves through the module path as well as root and id; DoResolve does
                    // not use the module path.
                    result = this.ResolveReference(loi.Root, loi.ModulePath, loi.Id);
                }
                else if (this.theObject is StringId)
                {
                    StringId srbo = (StringId)this.theObject;

                    result = this.ResolveReference(srbo.Id);
                }

                if (result != null)
                {
                    this.theObject = result;
                }
            }
        }

        string IStringId.Id
        {
            // Both explicit Id members need a resolvable target; an empty or broken reference
            // causes a NullReferenceException.
            get { return ObjectPath.ToString(this.Object.SystemPath); }
        }

        int IInt32Id.Id
        {
            get
            {
                return this.Object.InstanceId;
            }
        }

        object IContextCloneable.Clone(object context)
        {
            // A context that is not an AutomationObject becomes a null parent in the clone.
            return new ObjectReference(this, context as AutomationObject);
        }
    }
}
