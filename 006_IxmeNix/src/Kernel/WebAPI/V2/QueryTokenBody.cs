/*
 * A request body holding a token. Two bodies are equal when their Token strings match.
 */
namespace IxmeNix.Kernel.WebAPI.V2
{
    public class QueryTokenBody
    {
        public string Token { get; set; }

        public override bool Equals(object obj)
        {
            return obj is QueryTokenBody body &&
                   Token == body.Token;
        }
    }
}
