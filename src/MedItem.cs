/*
 * A medicine button on the tablet. MainTabletInterface sets its type and controller right after
 * creating it, and the type picks the label. A click asks the controller to order that type. The
 * controller can also disable the button by type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MedItem : MonoBehaviour
{
    [SerializeField] private TMP_Text _textMedicine;
    /// <summary>
    /// Set by SetInterfaceController, which must happen before OnButtonClicked runs.
    /// </summary>
    private MainTabletInterface _interfaceController;
    private MedType _medType;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Disable()
    {
        // Makes the Button on the same object non-interactive. No method here turns it back on.
        GetComponent<Button>().interactable = false;
    }
    
    public MedType GetMedType()
    {
        return _medType;
    }

    /// <summary>
    /// Passes on the stored type, so the ordered medicine always matches the label that SetMedType
    /// chose.
    /// </summary>
    public void OnButtonClicked()
    {
        _interfaceController.OrderMedicine(_medType);
    }
    
    public void SetInterfaceController(MainTabletInterface controller)
    {
        _interfaceController = controller;
    }
    
    public void SetMedType(MedType type)
    {
        _medType = type;
        // Each enum member has its own label text. Any member without a case shows "Not defined",
        // and the type is stored either way.
        switch (_medType)
        {
            case (MedType.morphine10mg):
                _textMedicine.text = "Morphine 10mg";
                break;
            case (MedType.morphine20mg):
                _textMedicine.text = "Morphine 20mg";
                break;
            case (MedType.naxolon08mg):
                _textMedicine.text = "Naxolon 0,8mg";
                break;
            case (MedType.paracetamol):
                _textMedicine.text = "Paracetamol";
                break;
            case (MedType.morphineIV_2_5mg):
                _textMedicine.text = "2.5 mg of morphine IV peripheral venouscannula";
                break;
            case (MedType.paracetamol_iv_1g):
                _textMedicine.text = "1g of Paracetamol IV";
                break;
            case (MedType.piperacillin):
                _textMedicine.text = "Piperacillin/Tazobactam 4g/0,5g IV";
                break;
            case (MedType.paracetamol_iv_1gm):
                _textMedicine.text = "1gm of Paracetamol IV";
                break;
            default:
                _textMedicine.text = "Not defined";
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
