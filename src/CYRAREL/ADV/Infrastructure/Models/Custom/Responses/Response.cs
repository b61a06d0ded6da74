namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    /// <summary>
    /// An HTTP response that also carries the typed result of a service call.
    /// </summary>
    public class Response<T> : HttpResponseMessage
    {
        public T? Data { get; set; }
    }
}
