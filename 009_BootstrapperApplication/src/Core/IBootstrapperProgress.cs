namespace BootstrapperApplication.Core
{
    public interface IBootstrapperProgress
    {
        /// <summary>
        /// The package is null when the engine reports one that the package model doesn't hold.
        /// </summary>
        void ReportProgress(IBootstrapperPackageModelItem package, int progressPercentage, int overallPercentage);
    }
}
