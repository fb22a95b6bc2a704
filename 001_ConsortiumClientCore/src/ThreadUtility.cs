/*
 * Runs an action on the main thread through an IMobileDevice, which is resolved from the TinyIoC
 * container on the first call and reused afterwards.
 */
using System;
using TinyIoC;

namespace Consortium.Client.Core
{
    public static class ThreadUtility
    {
        static IMobileDevice m_device;

        public static void InvokeMain(Action invoke)
        {
            if (m_device == null)
            {
                m_device = TinyIoCContainer.Current.Resolve<IMobileDevice>();
            }

            m_device.InvokeOnMainThread(invoke);
        }
    }
}
