/*
 * Places a bonus popup at a given X, sets its "+ $" amount text and plays its "show" animation;
 * Start caches the parts and leaves only the first triangle visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageRecord : MonoBehaviour
{
    private RectTransform m_rectTransform;
    private Animator m_anim;

    private GameObject m_tri1;
    private GameObject m_tri2;
    private Text m_bonus;

    // Use this for initialization
    void Start ()
    {
        m_rectTransform = (RectTransform)transform;
        m_anim = gameObject.GetComponent<Animator>();
        m_tri1 = transform.Find("bg").Find("triangle1").gameObject;
        m_tri2 = transform.Find("bg").Find("triangle2").gameObject;

        m_bonus = transform.Find("bg").Find("bonus").gameObject.GetComponent<Text>();
        m_tri2.SetActive(false);
    }

    /// <summary>
    /// Past X 1550 the popup moves left by its width minus 12 and shows the second triangle: with
    /// width 200, X 1600 becomes 1412. A bonus of 50 reads "+ $50".
    /// </summary>
    public void SetXPos(float X, int newMoney)
    {
        // Each call shows the triangle of its own side.
        if (X > 1550f)
        {
            X -= m_rectTransform.rect.width - 12f;
            m_tri1.SetActive(false );
            m_tri2.SetActive(true);
        }
        else
        {
            m_tri1.SetActive(true);
            m_tri2.SetActive(false);
        }
        m_bonus.text = "+ $" + newMoney;
        m_rectTransform.localPosition = new Vector3(X, m_rectTransform.localPosition.y, m_rectTransform.localPosition.z);
        
        m_anim.SetTrigger("show");
    }
}
