// Stand-in for the host's channel to the client main program: the message goes to standard output.
namespace DORTATEC
{
    using System;
    using System.Xml;

    public static class PublicMessage
    {
        public static void CallClientMain(XmlNode message)
        {
            Console.WriteLine(message.OuterXml);
        }
    }
}
