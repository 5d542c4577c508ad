/*
 * Flat record of a customer's identifiers, names, address and contact fields, and the assigned
 * user's name, all held as strings.
 */
namespace Elvafen.Integration.Winner.Models
{
    public class WinnerCustomerNode
    {
        /// <summary>
        /// Both IDs are strings here, although SetCustomerNumberAsync takes the customer ID as an
        /// int.
        /// </summary>
        public string CustomerId { get; set; }
        public string CustomerNumber { get; set; }
        public string VATNumber { get; set; }
        public string Surname { get; set; }
        public string Firstname { get; set; }
        public string Initials { get; set; }
        public string Address { get; set; }
        public string ZIP { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string PhoneHome { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Title { get; set; }
        public string Approach { get; set; }
        public string Country { get; set; }

        public string AssignedUserName { get; set; }
    }
}
