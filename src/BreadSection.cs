/*
 * Tracks what one section of the bread is touching and applies burning to the bread texture.
 * Trigger and collision callbacks remember the latest BreadTextureEffector and Hurter entered, and
 * forget one only when that same object leaves. Update raycasts along the section's up and down
 * axes to set grounded, faceDown and the surface normal. While an effector is touched, it builds
 * up burn over time; each time the total passes 1, it burns the matching top or bottom texture
 * section, emits smoke and starts a burning sound.
 */
using UnityEngine;
using Assets.Scripts.Core;

public class BreadSection : MonoBehaviour
{
    public BreadTextureEffector textureEffector;
    public Hurter hurter;
    public BreadHealth breadHealth;

    public Collider collider;

    public new Rigidbody rigidbody;

    public DynamicBreadTexture dynamicBurnTexture;
    public DynamicBreadTexture.BreadSectionBasic section;
    /// <summary>
    /// True while a Hurter is remembered from a trigger or collision contact.
    /// </summary>
    public bool IsHurting
    {
        get { return hurter != null; }
    }

    // Burning
    public ParticleSystem smokeParticles;
    public float particleEmissionRate;

    private IAudioHandle _burningSfx;
    private float burnAmount;

    // end Burning

    // Face
    public LayerMask everythingButBread;
    public bool faceDown;

    public bool grounded = false;
    public float groundCheckDistance;
    public Vector3 hitSurfaceNormal;
    private BreadBody m_body;

    public BreadBody Body
    {
        get { return m_body; }
        set { m_body = value; }
    }

    protected void OnTriggerEnter(Collider other)
    {
        // Only the most recent effector is kept: entering a second one replaces the first, and
        // leaving the first then no longer clears it.
        if (other.GetComponent<BreadTextureEffector>())
        {
            textureEffector = other.GetComponent<BreadTextureEffector>();
        }
        if (other.GetComponent<Hurter>())
        {
            hurter = other.GetComponent<Hurter>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        BreadTextureEffector tempBTE = other.GetComponent<BreadTextureEffector>();
        // Cleared only if the leaving object is the remembered one, so exiting an older overlap
        // leaves the current effector in place.
        if (tempBTE != null && textureEffector == tempBTE)
        {
            textureEffector = null;
        }
        Hurter tempHurter = other.GetComponent<Hurter>();
        if (tempHurter != null && hurter == tempHurter)
        {
            hurter = null;
        }
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.GetComponent<BreadTextureEffector>())
        {
            textureEffector = collision.collider.GetComponent<BreadTextureEffector>();
            // For effectors that use the contact normal, the burn direction comes from this
            // collision's first contact point and is later compared with the section's up axis to
            // pick a side.
            if (textureEffector.useNormalDirection)
            {
                textureEffector.burnDirection = collision.contacts[0].normal;
            }
        }
        if (collision.collider.GetComponent<Hurter>())
        {
            hurter = collision.collider.GetComponent<Hurter>();
        }
    }

    void OnCollisionExit(Collision collision)
    {
        BreadTextureEffector tempBTE = collision.collider.GetComponent<BreadTextureEffector>();
        if (tempBTE != null && textureEffector == tempBTE)
        {
            textureEffector = null;
        }
        Hurter tempHurter = collision.collider.GetComponent<Hurter>();
        if (tempHurter != null && hurter == tempHurter)
        {
            hurter = null;
        }
    }

    protected void Update()
    {
        // raycast up to check if you're on the ground
        RaycastHit hitInfo;
        // The upward ray is tried first: ground along the section's up axis means it lies face
        // down, and the downward ray runs only if that misses; with neither hit, faceDown and
        // hitSurfaceNormal keep their last values.
        if (Physics.Raycast(transform.position, transform.up, out hitInfo, groundCheckDistance, everythingButBread))
        {
            faceDown = true;
            grounded = true;
            hitSurfaceNormal = hitInfo.normal;
        }
        else if (Physics.Raycast(transform.position, -transform.up, out hitInfo, groundCheckDistance, everythingButBread))
        {
            faceDown = false;
            grounded = true;
            hitSurfaceNormal = hitInfo.normal;
        }
        else
        {
            grounded = false;
        }

        if (textureEffector != null)
        {
            // burnStrength is a rate per second: at 2, burnAmount passes 1 after about half a
            // second.
            burnAmount += textureEffector.burnStrength * Time.deltaTime;
            if (burnAmount > 1f)
            {
                if (textureEffector.type == DynamicBreadTexture.Type.Burn)
                {
                    if (_burningSfx == null || !_burningSfx.Active)
                    {
                        // The handle is assigned inside the callback given to GameServices.Try, so
                        // it stays null unless that callback runs, and a later burn tick tries
                        // again.
                        GameServices.Try<IAudioService>(x =>
                        {
                            _burningSfx = x.Play3DSoundFollowingTransform("BreadBurning", transform);
                            // A new sound starts silent and fades in by three per second while
                            // the burn goes on; it is later faded out by one per second.
                            _burningSfx.Volume = 0f;
                        });
                    }

                    // Smoke scales with the built-up burn: burnAmount 1.2 with an emission rate of
                    // 10 emits 12 particles.
                    smokeParticles.Emit(Mathf.FloorToInt(burnAmount * particleEmissionRate));
                }

                if (textureEffector.bothSides)
                {
                    //top and bottom sides can only burn off at the same time.
                    dynamicBurnTexture.Burn(section, burnAmount, textureEffector);
                }
                else
                {
                    // A positive dot means the burn comes along the section's up axis and hits the
                    // section listed among BreadHealth's bottom sections; otherwise the top one.
                    float burnDotUp = Vector3.Dot(textureEffector.burnDirection, transform.up);

                    DynamicBreadTexture.BreadSection burningSide;
                    switch (section)
                    {
                        case DynamicBreadTexture.BreadSectionBasic.BL:
                            burningSide = burnDotUp > 0f ? DynamicBreadTexture.BreadSection.BBL : DynamicBreadTexture.BreadSection.TBL;
                            break;

                        case DynamicBreadTexture.BreadSectionBasic.BR:
                            burningSide = burnDotUp > 0f ? DynamicBreadTexture.BreadSection.BBR : DynamicBreadTexture.BreadSection.TBR;
                            break;

                        case DynamicBreadTexture.BreadSectionBasic.LL:
                            burningSide = burnDotUp > 0f ? DynamicBreadTexture.BreadSection.BLL : DynamicBreadTexture.BreadSection.TLL;
                            break;

                        case DynamicBreadTexture.BreadSectionBasic.LR:
                            burningSide = burnDotUp > 0f ? DynamicBreadTexture.BreadSection.BLR : DynamicBreadTexture.BreadSection.TLR;
                            break;

                        case DynamicBreadTexture.BreadSectionBasic.TL:
                            burningSide = burnDotUp > 0f ? DynamicBreadTexture.BreadSection.BTL : DynamicBreadTexture.BreadSection.TTL;
                            break;

                        case DynamicBreadTexture.BreadSectionBasic.TR:
                            burningSide = burnDotUp > 0f ? DynamicBreadTexture.BreadSection.BTR : DynamicBreadTexture.BreadSection.TTR;
                            break;

                        case DynamicBreadTexture.BreadSectionBasic.UL:
                            burningSide = burnDotUp > 0f ? DynamicBreadTexture.BreadSection.BUL : DynamicBreadTexture.BreadSection.TUL;
                            break;

                        // The default covers the remaining basic section, mapping to BUR or TUR.
                        default:
                            burningSide = burnDotUp > 0f ? DynamicBreadTexture.BreadSection.BUR : DynamicBreadTexture.BreadSection.TUR;
                            break;
                    }
                    // The whole amount built up is passed, which can exceed 1 after a long frame.
                    dynamicBurnTexture.Burn(burningSide, burnAmount, textureEffector);
                }
                // Keeps only the fractional part, so 1.3 carries 0.3 into the next frame.
                burnAmount -= Mathf.Floor(burnAmount);
            }
            // Runs on every frame of contact, not only on burn ticks, so a sound started silent
            // reaches full volume in about a third of a second.
            if (textureEffector.type == DynamicBreadTexture.Type.Burn && _burningSfx != null && _burningSfx.Active)
            {
                _burningSfx.Volume = Mathf.Clamp01(_burningSfx.Volume + Time.deltaTime * 3f);
            }
        }
        else if (_burningSfx != null && _burningSfx.Active)
        {
            _burningSfx.Volume -= Time.deltaTime;
        }
    }
}
