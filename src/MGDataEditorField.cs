/*
 * A UI field that writes its edited text into one of the three dictionaries of
 * MGEncryptedData.encData, using the label text as the key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MGDataEditorField : MonoBehaviour
{
    public enum FieldType
    {
        floats,
        ints,
        strings
    }
    public Text txtLabel;
    public InputField inputField;

    public FieldType type;

    /// <summary>
    /// Empty input removes the key, and other input is parsed from inputField.text by type;
    /// float.Parse and int.Parse throw on non-numeric text. Nothing is saved here, so edits stay in
    /// memory until MGEncryptedData.Save runs.
    /// </summary>
    public void OnEditEnd( string value )
    {
        switch( type )
        {
            case FieldType.floats:
                if( string.IsNullOrEmpty(value) )
                    MGEncryptedData.encData.floats.Remove(txtLabel.text);
                else
                    MGEncryptedData.encData.floats[txtLabel.text] = float.Parse( inputField.text );
            break;
            case FieldType.ints:
                if( string.IsNullOrEmpty(value) )
                    MGEncryptedData.encData.ints.Remove(txtLabel.text);
                else
                    MGEncryptedData.encData.ints[txtLabel.text] = int.Parse( inputField.text );
            break;
            case FieldType.strings:
                if( string.IsNullOrEmpty(value) )
                    MGEncryptedData.encData.strings.Remove(txtLabel.text);
                else
                    MGEncryptedData.encData.strings[txtLabel.text] = inputField.text;
            break;
        }
    }

}
