/*
 * Base classes for the dispose pattern. Dispose runs the virtual Dispose(true) hook, then marks
 * the object disposed and suppresses finalization even if the hook throws. Finalizable adds a
 * finalizer that runs the same hook with false. CheckDisposed lets derived members throw
 * ObjectDisposedException once the object is disposed.
 */
using System;
using System.Internal;

namespace System.Internal
{
    public abstract class Disposable : System.Object, IDisposable
    {
        protected bool isDisposed;

        public void Dispose()
        {
            try
            {
                Dispose(true);
            }
            finally
            {
                isDisposed = true;
                GC.SuppressFinalize(this);
            }
        }
        protected virtual void Dispose(bool disposing)
        {
        }

        protected void CheckDisposed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
        }

        /// <summary>
        /// Clears the caller's reference before disposing, so it is already default if Dispose
        /// throws. Any exception from Dispose is swallowed.
        /// </summary>
        protected static void DisposeAndNull<T>(ref T arg) where T : IDisposable
        {
            if (arg != null)
            {
                try
                {
                    T v = arg;
                    arg = default(T);
                    v.Dispose();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Disposes the object only if it implements IDisposable and ignores any exception from it.
        /// </summary>
        protected static void TryDisposeObject(System.Object obj)
        {
            if (obj != null)
            {
                try
                {
                    IDisposable matchingInterface = obj as IDisposable;
                    if (matchingInterface != null)
                    {
                        matchingInterface.Dispose();
                    }
                }
                catch
                { }
            }
        }
    }
}
namespace System.Internal
{
    public abstract class Finalizable : Disposable
    {
        ~Finalizable()
        {
            Dispose(false);
        }
    }
}
