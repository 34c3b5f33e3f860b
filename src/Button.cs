/*
 * Base for clickable UI sprites: on hover it grows and moves its tint toward the mouse-over color,
 * on mouse-down it shrinks and darkens, and on mouse-up it plays a sound and calls Activate, which
 * subclasses override. Color changes play out over m_colorLerpTime in Update, so each state change
 * only sets a target color and restarts the timer.
 */
using UnityEngine;

public class Button : Interactable {
    public Sprite m_mySprite;

    private Vector3 m_defaultScale;
    protected Color m_destinationColor;
    protected Color m_sourceColor;

    public Color m_normalColor = new Color( 0.75f, 0.75f, 0.75f, 1 );
    public Color m_mouseOverColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
    public Color m_pressedColor = new Color( 0.4f, 0.4f, 0.4f, 1 );
    public float m_mouseOverSize = 1.1f;
    public float m_pressedSize = 0.8f;
    public float m_colorLerpTime = 0.25f;
	protected float m_lerpTimer;
	
	// Use this for initialization
	protected virtual void Start () {
        if( m_mySprite == null ) {
            m_mySprite = GetComponentInChildren<Sprite>();
        }

        if( m_mySprite != null ) {
            m_mySprite.SetTintColor( m_normalColor );
            m_defaultScale = transform.localScale;
        }
	}

    protected override void Update() {
        base.Update();

        // Lerping between 2 colors
        if( m_lerpTimer > 0 )
		{
            // The fraction runs from 1 down toward 0 as the timer falls, so the tint moves from
            // source to destination; with 0.25 s, a timer of 0.125 gives the halfway color.
            m_mySprite.SetTintColor( Color.Lerp( m_destinationColor, m_sourceColor, m_lerpTimer / m_colorLerpTime ) );
            m_lerpTimer -= Time.deltaTime;

            // The lerp above always uses a fraction above zero, so the tint is snapped to the
            // exact destination once the timer runs out.
            if( m_lerpTimer <= 0 ) {
                m_mySprite.SetTintColor( m_destinationColor );
            }
        }
    }

    private void StartColorLerp( Color destinationColor ) {
        m_destinationColor = destinationColor;
        m_sourceColor = m_mySprite.GetTintColor();
        m_lerpTimer = m_colorLerpTime;
    }

    protected override void MouseOff() {
        base.MouseOff();
        if( m_mySprite ) {
            StartColorLerp( m_normalColor );
            transform.localScale = m_defaultScale;
        }
    }

    protected override void MouseOn() {
        base.MouseOn();
        if( m_mySprite ) {
            StartColorLerp( m_mouseOverColor );
            Vector3 overSize = m_defaultScale * m_mouseOverSize;
            // Only x and y follow the size factor: a default of (2, 2, 1) at 1.1 gives (2.2, 2.2,
            // 1.1), and then z is reset to 1.
            overSize.z = 1.0f;
            transform.localScale = overSize;
        }
    }

    public override void MouseOver() {
        base.MouseOver();

        if( Input.GetMouseButtonDown( 0 ) ) {
            AudioManager.Instance.Play( "ClickDown" );
            if( m_mySprite ) {
                StartColorLerp( m_pressedColor );
                Vector3 overSize = m_defaultScale * m_pressedSize;
                overSize.z = 1.0f;
                transform.localScale = overSize;
            }
        }
        if( Input.GetMouseButtonUp( 0 ) ) {
            AudioManager.Instance.Play( "ClickUp" );
            Activate();
            if( m_mySprite ) {
                StartColorLerp( m_mouseOverColor );
                Vector3 overSize = m_defaultScale * m_mouseOverSize;
                overSize.z = 1.0f;
                transform.localScale = overSize;
            }
        }
    }

    public virtual void Activate() {
        
    }
}
