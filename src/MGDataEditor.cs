/*
 * Lists the int, float and string entries in MGEncryptedData.encData as editable rows, keeping
 * keys that contain the filter text (case-insensitive) and sorting them by key. Rows are pooled:
 * RenderFields calls Clear to park the shown rows, then RenderField reuses parked rows and creates
 * ten more from the prefab whenever none are left. Init sets the static instance and keeps the
 * object across scene loads, and the save button calls MGEncryptedData.Save(false).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class MGDataEditor : MonoBehaviour {

    /// <summary>
    /// Holds one entry's key, text and type so entries from all three dictionaries can be sorted
    /// together before any row is built.
    /// </summary>
    private class FieldData {
        public string key;
        public string value;
        public MGDataEditorField.FieldType type;
        public FieldData(string key, string value, MGDataEditorField.FieldType type) {
            this.key = key;
            this.value = value;
            this.type = type;
        }
    }

	public GameObject prefabField;
	public Transform fieldContainer;
	public InputField ifFilter;
	public InputField ifUserId;
	public Dropdown ddAccType;
	public Button btnDownload;
	public Button btnUpload;

	private List<MGDataEditorField> fields = new List<MGDataEditorField>();
    /// <summary>
    /// Inactive rows waiting for reuse, while fields holds the rows on screen. RenderField and
    /// Clear move rows between the two lists.
    /// </summary>
    private List<MGDataEditorField> availFields = new List<MGDataEditorField>();

    public static MGDataEditor instance;

    public void Init() {
        instance = this;
        DontDestroyOnLoad(gameObject);
        ddAccType.ClearOptions();
    }

    private void OnEnable() {
    }

	public void RenderFields() {
        Clear();
        var fieldList = new List<FieldData>();
        // An empty filter keeps every key. Otherwise the filter "Gold" becomes "gold" and still
        // matches the key "maxGold".
        string filter = ifFilter.text.ToLower();
		foreach (var f in MGEncryptedData.encData.ints) {
            if (string.IsNullOrEmpty(filter) || f.Key.ToLower().Contains(filter))
                fieldList.Add(new FieldData(f.Key, f.Value.ToString(), MGDataEditorField.FieldType.ints));
        }
		foreach (var f in MGEncryptedData.encData.floats) {
            if (string.IsNullOrEmpty(filter) || f.Key.ToLower().Contains(filter))
                fieldList.Add(new FieldData(f.Key, f.Value.ToString(), MGDataEditorField.FieldType.floats));
        }
		foreach (var f in MGEncryptedData.encData.strings) {
            if (string.IsNullOrEmpty(filter) || f.Key.ToLower().Contains(filter))
                fieldList.Add(new FieldData(f.Key, f.Value.ToString(), MGDataEditorField.FieldType.strings));
        }

        // OrderBy is stable, so if two types share a key, the int comes first, then the float,
        // then the string.
        fieldList = fieldList.OrderBy(d => d.key).ToList();

        foreach (var d in fieldList) {
            RenderField(d.key, d.value, d.type);
        }

       // The user ID box is changed only when a stored ID exists, so otherwise its current text
       // stays.
       string userId = MGEncryptedData.GetString("currentID", "", true);
        if (!string.IsNullOrEmpty(userId))
            ifUserId.text = userId;
        ddAccType.value = 0;
	}

	private void RenderField(string label, string value, MGDataEditorField.FieldType type) {
        MGDataEditorField field;
        // The pool grows ten rows at a time. With 23 entries and an empty pool, three batches make
        // 30 rows and 7 stay inactive.
        if (availFields.Count == 0) {
            // generate more fields
            for (int i=0; i<10; i++) {
                field = Instantiate(prefabField, fieldContainer).GetComponent<MGDataEditorField>();
                field.gameObject.SetActive(false);
                availFields.Add(field);
            }
		}
        field = availFields[0];
        availFields.RemoveAt(0);

        fields.Add(field);
        field.gameObject.SetActive(true);
        field.type = type;
        switch(type) {
            case MGDataEditorField.FieldType.floats:
                // The content type is set on every use because a reused row may have shown another
                // type before.
                field.inputField.contentType = InputField.ContentType.DecimalNumber;
                break;
            case MGDataEditorField.FieldType.ints:
                field.inputField.contentType = InputField.ContentType.IntegerNumber;
                break;
            case MGDataEditorField.FieldType.strings:
                field.inputField.contentType = InputField.ContentType.Standard;
                break;
        }

        field.txtLabel.text = label;
        field.inputField.text = value;
	}

	private void Clear() {
        for (int i = fields.Count - 1; i >= 0; i--) {
            fields[i].gameObject.SetActive(false);
            availFields.Add(fields[i]);
        }
        fields.Clear();
    }

    public void OnClickSave() {
        MGEncryptedData.Save(false);
    }

	public void OnClickBack() {
        Close();
	}

	public void OnClickUpload() {
	}

	public void OnClickDownload() {
	}

	public void Open() {
        gameObject.SetActive(true);
        // Open only hides old rows, so the list stays empty until RenderFields runs, for example
        // when the filter edit ends.
        Clear();
	}

	public void Close() {
		gameObject.SetActive(false);
	}

    public void OnFilterEditEnd(string value) {
        RenderFields();
    }
}
