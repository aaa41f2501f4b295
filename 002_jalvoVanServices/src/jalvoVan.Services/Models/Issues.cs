namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Issues.
    /// </summary>
    public class Issues
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:jalvoVan.Services.Models.Issues"/> class.
        /// </summary>
        public Issues()
        {

        }
        /// <summary>
        /// Issue options.
        /// </summary>
        public class IssueOptions
        {
            public string Options
            {
                get;
                set;
            }
        }
        /// <summary>
        /// Issue description.
        /// </summary>
        public class IssueDescription
        {
            /// <summary>
            /// There is no JsonProperty here, so Json.NET uses the member names as written,
            /// underscore included, giving the keys "_Title" and "_description".
            /// </summary>
            public string _Title
            {
                get;
                set;
            }

            public string _description
            {
                get;
                set;
            }
        }

    }
}
