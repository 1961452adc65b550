namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// The categories that a DTM is registered with (the catalog's ImplementedCategories), read as
    /// the questions the catalog update asks of them.
    /// </summary>
    public class ImplementedCategories
    {
        private readonly DtmCategories categories;

        public ImplementedCategories(DtmCategories categories)
        {
            this.categories = categories;
        }

        public DtmCategories Categories
        {
            get { return this.categories; }
        }

        public bool IsCommunicationDtm
        {
            get { return (this.categories & DtmCategories.Communication) != 0; }
        }

        public bool SupportsProfibusDPV0
        {
            get { return (this.categories & DtmCategories.ProfibusDPV0Id) != 0; }
        }

        public bool SupportsHart
        {
            get { return (this.categories & DtmCategories.HartId) != 0; }
        }

        public bool SupportsProfibusDPV1
        {
            get { return (this.categories & DtmCategories.ProfibusDPV1Id) != 0; }
        }
    }
}
