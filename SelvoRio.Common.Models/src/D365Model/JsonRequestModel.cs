/*
 * Generic wrapper that holds one request in _jsonRequest; the parameterless constructor leaves it
 * at its default.
 */
namespace SelvoRio.Common.Models.D365Model
{
    public class JsonRequestModel <T>
    {
        public T _jsonRequest { get; set; }

        public JsonRequestModel(T request)
        {
            this._jsonRequest = request;
        }

        public JsonRequestModel() { }
    }
}
