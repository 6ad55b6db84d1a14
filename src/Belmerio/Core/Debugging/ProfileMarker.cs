/*
 * Disposable struct that takes a profiler, but its constructor and Dispose have empty bodies.
 */
using System;

namespace Belmerio.Core.Debugging
{
    public struct ProfileMarker : IDisposable
    {
        public ProfileMarker(BaseProfiler profiler)
        {

        }

        public void Dispose()
        {

        }
    }
}
