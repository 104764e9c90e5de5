using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parental gate: asks a multiplication a grown-up can answer and runs the stored delegate only
/// after the right number is typed. A wrong answer closes the gate without running it.
/// </summary>
public class KidLock : MonoBehaviour
{
    public static KidLock _Instance;

    /// <summary>
    /// The two factors of the current question; the answer is their product.
    /// </summary>
    public int m_A;

    public int m_B;

    private System.Action m_OnAccessGranted;

    private GameObject m_Panel;

    private Text m_Question;

    private InputField m_Answer;

    private Button m_OkButton;

    private void Awake()
    {
        _Instance = this;
        m_Panel = transform.Find("Panel").gameObject;
        m_Question = m_Panel.transform.Find("Question").GetComponent<Text>();
        m_Answer = m_Panel.transform.Find("Answer").GetComponent<InputField>();
        m_OkButton = m_Panel.transform.Find("Ok").GetComponent<Button>();
        m_Panel.SetActive(false);
    }

    private void Start()
    {
        m_OkButton.onClick.AddListener(delegate
        {
            int value;
            Answer(int.TryParse(m_Answer.text, out value) ? value : -1);
        });
    }

    public void SetAccessGrantedDelegate(System.Action onGranted)
    {
        m_OnAccessGranted = onGranted;
    }

    /// <summary>
    /// Each call asks a new question, with factors from 3 to 9.
    /// </summary>
    public void InitLock()
    {
        m_A = Random.Range(3, 10);
        m_B = Random.Range(3, 10);
        m_Question.text = m_A + " x " + m_B + " = ?";
        m_Answer.text = string.Empty;
        m_Panel.SetActive(true);
    }

    /// <summary>
    /// Answers count only while the gate is open, and every answer closes it.
    /// </summary>
    public void Answer(int value)
    {
        if (!m_Panel.activeSelf)
        {
            return;
        }
        m_Panel.SetActive(false);
        if (value == m_A * m_B)
        {
            m_OnAccessGranted();
        }
    }
}
