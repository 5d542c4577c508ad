/*
 * Models the create-info data for a Winner drawing as a tree. Project, alternative, quotation and
 * designer fields sit at the top, followed by a branch address with its contact and a customer
 * address.
 */
namespace Elvafen.Integration.Winner.Models
{
    public class WinnerCreateInfoNode
    {
        public string ProjectName { get; set; }
        public string ProjectContractNum { get; set; }
        public string MilieuName { get; set; }
        public string AlternativeName { get; set; }
        public string QuotationOfferNr { get; set; }
        public string DesignerName { get; set; }

        /// <summary>
        /// Nested nodes are created with their parent, so a fresh instance can be filled in as
        /// node.Branch.Address.Contact.Name without null checks.
        /// </summary>
        public WinnerCreateInfoBranchNode Branch { get; set; } = new WinnerCreateInfoBranchNode();

        public WinnerCreateInfoCustomerNode Customer { get; set; } = new WinnerCreateInfoCustomerNode();
    }

    public class WinnerCreateInfoBranchNode
    {
        public WinnerCreateInfoBranchAddressNode Address { get; set; }
            = new WinnerCreateInfoBranchAddressNode();
    }

    /// <summary>
    /// Unlike the customer address, the branch address also has Phone, RegNr and a nested Contact.
    /// </summary>
    public class WinnerCreateInfoBranchAddressNode
    {
        public string FullName { get; set; }
        public string Title { get; set; }
        public string Addr { get; set; }
        public string ZIP { get; set; }
        public string Post { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string EMail { get; set; }

        public WinnerCreateInfoBranchContactNode Contact { get; set; }
            = new WinnerCreateInfoBranchContactNode();

        public string SurName { get; set; }
        public string FirstName { get; set; }
        public string RegNr { get; set; }
    }

    public class WinnerCreateInfoBranchContactNode
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Phone { get; set; }
        public string SurName { get; set; }
        public string FirstName { get; set; }
    }

    /// <summary>
    /// Wraps only an address, which is created at construction just as the branch's is.
    /// </summary>
    public class WinnerCreateInfoCustomerNode
    {
        public WinnerCreateInfoCustomerAddressNode Address { get; set; } = new WinnerCreateInfoCustomerAddressNode();
    }

    public class WinnerCreateInfoCustomerAddressNode
    {
        public string FullName { get; set; }
        public string Title { get; set; }
        public string Addr { get; set; }
        public string ZIP { get; set; }
        public string Post { get; set; }
        public string Mobile { get; set; }
        public string EMail { get; set; }
        public string SurName { get; set; }
        public string FirstName { get; set; }
    }
}
