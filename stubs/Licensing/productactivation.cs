// Stand-in for the outside licence request type (eTDSWizard2122.ProductSurrender.productactivation).
// It only carries the keys; the licence server client (Common.cs) always refuses the request.
namespace eTDSWizard2122.ProductSurrender.productactivation
{
    public class productactivation
    {
        public string RegistrationKey { get; set; }
        public string ProductKey { get; set; }
    }
}
