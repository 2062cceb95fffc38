/*
 * Plain data record for one card, read and written with XmlSerializer. name is stored as an XML
 * attribute, and the other fields are child elements named by their attributes, such as file_name.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Card
{
    [XmlAttribute("name")]
    public string name;
    [XmlElement("id")]
    public int id;
    [XmlElement("multiplier")]
    public float multiplier;
    [XmlElement("world")]
    public int world;
    [XmlElement("objectType")]
    public string objectType; //budynek czy ogólny
    [XmlElement("quality")]
    public int quality; //rzadkość karty
    [XmlElement("description")]
    public string description; //opis karty
    [XmlElement("file_name")]
    public string file_name;
}
