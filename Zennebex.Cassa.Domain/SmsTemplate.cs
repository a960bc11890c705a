/*
 * Named SMS text template with an identifier and a message body.
 */
namespace Zennebex.Cassa.Domain
{
    public class SmsTemplate
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        public string Corpo { get; set; }
    }
}
