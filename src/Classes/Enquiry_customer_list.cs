/// <summary>
/// An empty class that declares no members and holds nothing.
/// </summary>
public class Enquiry_customer_list
{
}
