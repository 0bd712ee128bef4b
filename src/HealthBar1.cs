/*
 * Fills a UI image with the StatusC health fraction, easing toward it each frame, and labels the
 * bar with the object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar1 : MonoBehaviour
{
    public Text NameText;

    public Image _healthSlider;

    private int _currentHealth;
    private float _maxHealth;

    void Start()
    {
        _maxHealth = GetComponent<StatusC>().maxHealth;


        if (NameText)
        {
            NameText.text = gameObject.name;
        }
    }

    void Update()
    {
        // Updates only below max health. _maxHealth is a float, so 50 / 100 gives 0.5 rather than
        // 0.
        if (GetComponent<StatusC>().health < GetComponent<StatusC>().maxHealth)
        {
            _currentHealth = GetComponent<StatusC>().health;
            _healthSlider.fillAmount = Mathf.Lerp(_healthSlider.fillAmount, _currentHealth / _maxHealth, 2.5f * Time.deltaTime);
        }
    }
}
