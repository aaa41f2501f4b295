using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Core.Models
{
    /// <summary>
    /// Read-only standard HTTP status numbers, shared through one instance.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class HttpResponseCode
    {
        private static HttpResponseCode localInstance;

        /// <summary>
        /// Return Http Success status
        /// </summary>
        public int Success { get; } = 200;

        /// <summary>
        /// Return Http status for no data
        /// </summary>
        public int NoData { get; } = 204;

        /// <summary>
        /// Return Http Request error status
        /// </summary>
        public int BadRequest { get; } = 400;

        /// <summary>
        /// Return Http forbidden status
        /// </summary>
        public int ForbiddenRequest { get; } = 403;

        /// <summary>
        /// Return Http Not found status
        /// </summary>
        public int NotFound { get; } = 404;

        /// <summary>
        /// Return HTTP Request timeout
        /// </summary>
        public int RequestTimeout { get; } = 408;

        /// <summary>
        /// Return Http conflict status
        /// </summary>
        public int Conflict { get; } = 409;

        /// <summary>
        /// Return Http internal server eror status
        /// </summary>
        public int InternalServerError { get; } = 500;

        /// <summary>
        /// Private, so the only instance comes from Instance.
        /// </summary>
        private HttpResponseCode() { }

        public static HttpResponseCode Instance
        {
            get
            {
                // Created on first access and reused for every later call.
                if (localInstance == null)
                {
                    localInstance = new HttpResponseCode();
                }

                return localInstance;
            }
        }
    }
}
