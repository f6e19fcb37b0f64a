namespace Brimeto.Receiver
{
    /// <summary>
    /// This class defines a Receiver.
    /// 
    /// Contains:
    ///         1. Manufacturer
    ///         2. Receiver Name
    ///         3. Id
    ///         
    /// Constructors:
    ///               1. Receiver()
    ///               2. Receiver(string receiverName, string receiverManufacturer, short receiverId)
    ///               3. Receiver(string receiverName)
    ///               4. Receiver(short receiverId)
    ///               5. Receiver(string receiverName, string serialNumber)
    ///               6. Receiver(short receiverId, string serialNumber)
    ///               
    /// 
    /// USE   :
    ///         Needed for identification purposes. Each unique receiver is defined
    ///         by an id.
    ///         
    /// </summary>
    public class Receiver
    {
        /// <summary>
        /// Default constructor for Receiver
        /// </summary>
        public Receiver()
        {

        }
        
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="receiverName">name of receiver</param>
        /// <param name="receiverManufacturer">manufacturer of receiver</param>
        /// <param name="receiverId">unique Id of the receiver</param>
        public Receiver(string receiverName, string receiverManufacturer, short receiverId) 
        {
            // Name, Manufacturer and Id are get-only, so this constructor is the only place they
            // are assigned. An object built with any other constructor keeps Name and Manufacturer
            // null and Id at 0.
            Name = receiverName;
            Manufacturer = receiverManufacturer;
            // Id is a short, so any id passed in must fit in the range -32768 to 32767.
            Id = receiverId;
        }
        
        /// <summary>
        /// Constructor without the id number.
        /// </summary>
        /// <param name="receiverName">name of receiver</param>
        public Receiver(string receiverName)
        {

        }

        /// <summary>
        /// Constructor without the name
        /// </summary>
        /// <param name="receiverID"></param>
        public Receiver(short receiverID)
        {

        }

        /// <summary>
        /// Constructor with serial nummber
        /// </summary>
        /// <param name="receiverName"></param>
        /// <param name="serialNumber"></param>
        public Receiver(string receiverName, string serialNumber)
        {

        }

        /// <summary>
        /// constructor with serial number
        /// </summary>
        /// <param name="receiverID"></param>
        /// <param name="serialNumber"></param>
        public Receiver(short receiverID, string serialNumber)
        {

        }
        
        /// <summary>
        /// Get the manufacturer (or vendor) of the receiver
        /// </summary>
        public string Manufacturer { get; }

        /// <summary>
        /// Get the name of the receiver
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Get the unique id of the receiver
        /// </summary>
        public short Id { get; }
    }
}
