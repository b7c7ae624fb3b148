namespace CityServer.API.Core
{
    /// <summary>
    /// An id as the whole answer, e.g. {"id":5}.
    /// </summary>
    public class v<T>
    {
        public v(T id) { this.id = id; }
        public T id { get; set; }
    }

    /// <summary>
    /// A message as the whole answer, e.g. {"message":"..."}.
    /// </summary>
    public class w<T>
    {
        public w(T message) { this.message = message; }
        public T message { get; set; }
    }

    /// <summary>
    /// A value as the whole answer, e.g. {"Value":"..."}.
    /// </summary>
    public class y<T>
    {
        public y(T value) { Value = value; }
        public T Value { get; set; }
    }
}
