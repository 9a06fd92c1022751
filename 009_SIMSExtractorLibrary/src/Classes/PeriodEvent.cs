namespace SIMSExtractorLibrary.Classes
{
    public class PeriodEvent
    {
        private string id = string.Empty;
        private int order = 0;
        private string name = string.Empty;


        public string ID
        {
            get
            {
                return id;
            }
        }

        public int Order
        {
            get
            {
                return order;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public PeriodEvent()
        { }

        /// <summary>
        /// Expects at least three entries: id, name, order. An order that is not a number leaves it
        /// at zero.
        /// </summary>
        public PeriodEvent(string[] values)
        {
            id = values[0];
            int.TryParse(values[2], out order);
            name = values[1];
        }
    }
}
