/*
 * Records the release or lock of one material as an undoable command on a release list. DoExecute
 * takes a snapshot of the list's state for the material number before and after it calls Release
 * or Lock. The Aborted and Undone handlers restore the earlier snapshot through SetMemento, and
 * the Redone handler restores the later one. The material number and designation are read once,
 * from material.Product(), when the command is constructed.
 */
using Syritia.Atom;
using Syritia.ObjectStore;
using Syritia.Sales;
using System;

namespace Syritia.Construction
{
    class SetIsReleasedObjectStoreCommand : ObjectStoreCommand
    {
        private readonly string materialNumber;
        private readonly string designation;
        private readonly bool release;
        private readonly IReleaseList releaseList;

        public SetIsReleasedObjectStoreCommand(IReleaseList releaseList, IMaterial material, bool release) : base("Project.SetIsReleased")
        {
            this.releaseList = releaseList;
            this.release = release;
            
            IMaterial ofTypeMaterial = material.Product();
            materialNumber = ofTypeMaterial.MaterialNumber;
            designation = ofTypeMaterial.Designation;

            Aborted += OnAborted;
            Undone += OnUndone;
            Redone += OnRedone;
            Disposed += OnDisposed;
        }

        protected override void DoExecute()
        {
            // The snapshot must be taken before the change so that Abort and Undo have a state to
            // go back to.
            PreMemento = releaseList.CreateMemento(materialNumber);

            if (release)
            {
                releaseList.Release(materialNumber, designation);
            }
            else
            {
                releaseList.Lock(materialNumber, designation);
            }

            // Taken after the change, this snapshot gives Redo the exact state to reapply.
            PostMemento = releaseList.CreateMemento(materialNumber);
        }

        private void OnAborted(object sender, EventArgs eventArgs)
        {
            releaseList.SetMemento(PreMemento, false);
        }

        /// <summary>
        /// Removes all four handlers, this one included, so that once disposed the command no
        /// longer reacts to its own events.
        /// </summary>
        private void OnDisposed(object sender, EventArgs eventArgs)
        {
            Aborted -= OnAborted;
            Undone -= OnUndone;
            Redone -= OnRedone;
            Disposed -= OnDisposed;
        }

        private void OnRedone(object sender, EventArgs eventArgs)
        {
            releaseList.SetMemento(PostMemento, false);
        }

        private void OnUndone(object sender, EventArgs eventArgs)
        {
            releaseList.SetMemento(PreMemento, false);
        }
    }
}
