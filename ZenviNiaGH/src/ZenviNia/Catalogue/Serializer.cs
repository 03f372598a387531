/*
 * Converts objects of T to and from XML text with XmlSerializer. Deserialize uses typeof(T), while
 * Serialize uses the object's runtime type, so a derived instance is written as its own type.
 * Subclasses can override how the input text is read.
 */
using System.Xml.Serialization;
using System.IO;

namespace ZenviNia.Catalogue
{
    public abstract class Serializer<T>
    {
        public T Deserialize(string input)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            using (StringReader sr = CreateStringReader(input))
            {
                return (T)ser.Deserialize(sr);
            }
        }
        public virtual StringReader CreateStringReader(string input) { return new StringReader(input); }
        public virtual string Serialize(T ObjectToSerialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, ObjectToSerialize);
                return textWriter.ToString();
            }
        }
    }
}
