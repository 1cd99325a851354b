// Stand-in for MvvmCross's setup singleton (MvvmCross.Core.MvxSetupSingleton): runs the platform's setup once per
// process, however many activities ask for it.
namespace MvvmCross.Core
{
    public abstract class MvxSetupSingleton
    {
        readonly object gate = new object();
        bool initialized;

        /// <summary>Runs the setup the first time; later calls return at once.</summary>
        public virtual void EnsureInitialized()
        {
            lock (gate)
            {
                if (initialized)
                    return;
                initialized = true;
                InitializeSetup();
            }
        }

        /// <summary>Creates the setup and runs its initialization.</summary>
        protected abstract void InitializeSetup();
    }
}
