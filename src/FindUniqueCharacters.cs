/*
 * Reads a text file under Assets/Resources when the component starts and cuts it down to its
 * distinct characters. It then drops every character found in a fixed keep-list of letters and
 * punctuation and writes what remains to a second file in the same folder. The output is written
 * only if that file does not exist yet, so an earlier result is never overwritten.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

internal class FindUniqueCharacters : MonoBehaviour
{
    public string fileName = "";
    public string fileFinalName = "";

    private void UniqueCharacters()
    {

        var text = File.ReadAllText("Assets/Resources/" + fileName);
        // Distinct keeps each character only once, so each one is compared against the list a
        // single time; for the text "abca1" the characters left are a, b, c and 1.
        var dupeString = new string(text.Distinct().ToArray());


        //znaki które chcemy zostawić przy finalnej wersji
        List<char> characters = new List<char>
        {
            'a',
            'b',
            'c',
            'd',
            'e',
            'f',
            'g',
            'h',
            'i',
            'j',
            'k',
            'l',
            'm',
            'n',
            'o',
            'p',
            'q',
            'r',
            's',
            't',
            'u',
            'w',
            'x',
            'y',
            'z',
            'A',
            'B',
            'C',
            'D',
            'E',
            'F',
            'G',
            'H',
            'I',
            'J',
            'K',
            'L',
            'M',
            'N',
            'O',
            'P',
            'Q',
            'R',
            'S',
            'T',
            'U',
            'W',
            'X',
            'Y',
            'Z',
            '.',
            ',',
            ':',
            '?',
            '!',
            '(',
            ')',
            '_'

        };
        string final = null;
        // matchCount counts list hits for the current character and is put back to 0 after a hit,
        // so each character starts its check at 0. In the example, a, b and c match and are
        // dropped, while '1' has no match and becomes the whole output "1".
        int matchCount = 0;

        foreach (char charFromDupe in dupeString)
        {
            foreach (char charFromList in characters)
            {
                if (charFromDupe == charFromList)
                {
                    matchCount = matchCount + 1;
                }
            }
            if (matchCount == 0)
            {
                final = final + charFromDupe;
            }
            else
            {
                matchCount = 0;
            }

        }

        if (!File.Exists("Assets/Resources/" + fileFinalName))
        {
            File.WriteAllText("Assets/Resources/" + fileFinalName, final);
        }


    }



    void Start()
    {

        UniqueCharacters();
    }


}
