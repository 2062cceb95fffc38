using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The card data file Resources/Karty.xml: &lt;KartaCollection&gt;&lt;Karty&gt; with one &lt;Karta name="..."&gt; per
/// card (the elements of Card).
/// </summary>
[XmlRoot("KartaCollection")]
public class KartaContainer
{
    [XmlArray("Karty")]
    [XmlArrayItem("Karta")]
    public List<Card> cards_ = new List<Card>();

    public static KartaContainer Load(string resource)
    {
        TextAsset xml = Resources.Load<TextAsset>(resource);
        XmlSerializer serializer = new XmlSerializer(typeof(KartaContainer));
        using (StringReader reader = new StringReader(xml.text))
        {
            return serializer.Deserialize(reader) as KartaContainer;
        }
    }
}
