using System.Globalization;
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// Data of one card object of the cards panel, copied by KartyController.AddKarta from its record in
/// Resources/Karty.xml. name_ is the bonus key that SlotController switches on.
/// </summary>
public class KartaDane : MonoBehaviour
{
    public int id;
    public string name_;
    /// <summary>
    /// Shown text: the data file's description with "{0}" already replaced by the card's value.
    /// </summary>
    public string description;
    public float multiplier;
    public int world;
    public string obiektType;
    public string localizeTerm;

    /// <summary>
    /// Writes the translation of term, with "{0}" replaced by the value of multiplier. A term with no
    /// translation shows the card's own description (or the term itself when it is a plain text).
    /// </summary>
    public void UpdateDescription(float multiplier, TextMeshProUGUI text, string term)
    {
        text.text = Opis(Przetlumacz(term, term == localizeTerm ? description : term), name_, multiplier);
    }

    public static string Przetlumacz(string term, string domyslny)
    {
        if (string.IsNullOrEmpty(term))
        {
            return domyslny;
        }
        string tlumaczenie = ScriptLocalization.Get(term);
        // A term missing from the localization data keeps the text of the card data.
        if (string.IsNullOrEmpty(tlumaczenie) || tlumaczenie == term)
        {
            return domyslny;
        }
        return tlumaczenie;
    }

    /// <summary>
    /// Puts the card's value in place of "{0}": x2 for more money and crystal chance, 25% for a 1.25
    /// speed card, 10% for a 0.9 cheaper upgrades card, +1 for crystals per tap.
    /// </summary>
    public static string Opis(string tekst, string nazwa, float mnoznik)
    {
        if (tekst == null)
        {
            return "";
        }
        string wartosc;
        switch (nazwa)
        {
            case "Zwiększona szybkość":
                wartosc = (int)System.Math.Round((mnoznik - 1f) * 100f) + "%";
                break;
            case "Tańsze ulepszenie":
            case "Tańsze ulepszenie milestone":
                wartosc = (int)System.Math.Round((1f - mnoznik) * 100f) + "%";
                break;
            case "Ilość kryształów z tapowania":
                wartosc = "+" + (int)mnoznik;
                break;
            default:
                wartosc = "x" + mnoznik.ToString(CultureInfo.InvariantCulture);
                break;
        }
        return tekst.Replace("{0}", wartosc);
    }
}
