namespace TelviVia.Models
{
    /// <summary>
    /// What the payment gateway's web view posts: the gateway's address (Param4), the merchant
    /// fields and the payer.
    /// </summary>
    public class PayGatewayDetails
    {
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        public string Param4 { get; set; }
        public string TotalAmount { get; set; }
        public string ProductInfo { get; set; }
        public string Firstname { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string Udf1 { get; set; }
        public string Udf2 { get; set; }
        public string Hash1 { get; set; }
        public string SUCCESS_URL { get; set; }
        public string FAILED_URL { get; set; }
    }
}
