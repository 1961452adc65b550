using System.Collections.Generic;

namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The languages the setup offers; NeutralCulture is always among them.
    /// </summary>
    public interface IBootstrapperCultureModel
    {
        IReadOnlyCollection<IBootstrapperCultureModelItem> Cultures { get; }

        IBootstrapperCultureModelItem NeutralCulture { get; }
    }
}
