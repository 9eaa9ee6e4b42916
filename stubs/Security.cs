// Stand-in for the host's sign-in and authorization service, which cannot be had. It grants nothing: all four
// flags are false, and only a test's own call sets one.
namespace Agda.AgdaPS.Security
{
    public class Security
    {
        public static Security Instance { get; } = new Security();

        public bool IsAgdaKonsult { get; set; }
        public bool AuthorizedInternal { get; set; }
        public bool AuthorizedInternalHosting { get; set; }
        public bool AuthorizedInternalTestDomain { get; set; }
    }
}
