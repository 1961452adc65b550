namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The bundle conditions from BootstrapperApplicationData.xml.
    /// </summary>
    public interface IBootstrapperApplicationData
    {
        IBootstrapperConditionModel[] GetAllConditions();
    }
}
