using System;
using System.Security.Permissions;
namespace BrileDor.Base
{
    /// <summary>
    /// Every caller in the call stack must hold full trust, or a SecurityException is thrown when
    /// the class is used.
    /// </summary>
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public class cCdnOrderParam
    {
        /// <summary>
        /// Gets or sets the machine id.
        /// </summary>
        /// <value>The machine id.</value>
        public string MachineId { get; set; }
        /// <summary>
        /// Gets or sets the order id.
        /// </summary>
        /// <value>The order id.</value>
        public string OrderId { get; set; }
        /// <summary>
        /// Gets or sets the name of the gateway.
        /// </summary>
        /// <value>The name of the gateway.</value>
        public string GatewayName { get; set; }
        /// <summary>
        /// Gets or sets the ip adress.
        /// </summary>
        /// <value>The ip adress.</value>
        public string IpAdress { get; set; }
        /// <summary>
        /// Gets or sets the order date.
        /// </summary>
        /// <value>The order date.</value>
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductName { get; set; }
        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>The username.</value>
        public string Username { get; set; }
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email { get; set; }
    }
}
