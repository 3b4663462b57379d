/*
 * Holds a colour for a character's shirt, pants and shoes and applies it each frame to three
 * _2dxFX_ColorRGB components. Awake maps each ElementType to its inspector-assigned component and
 * starts all three at the same DwarfGame.DwarfColor; setColor replaces an entry, and Update copies
 * its red, green and blue into the matching component.
 */
using System.Collections.Generic;
using EduUtils.Events;
using UnityEngine;
using UnityEngine.EventSystems;

public class Dwarf : MonoBehaviour
{
    public enum ElementType
    {
        SHIRT, PANTS, SHOES
    }

    public _2dxFX_ColorRGB shirt;
    public _2dxFX_ColorRGB pants;
    public _2dxFX_ColorRGB shoes;

    public ParticleSystemEvent goodEffect;
    
    public GameObject eyes;

    public Dictionary<ElementType, _2dxFX_ColorRGB> elements = new Dictionary<ElementType, _2dxFX_ColorRGB>();
    /// <summary>
    /// Current colour per part; Update reads this dictionary every frame.
    /// </summary>
    public Dictionary<ElementType, DwarfGame.DwarfColor> elementColors = new Dictionary<ElementType, DwarfGame.DwarfColor>();

    void Awake()
    {
        elements[ElementType.SHIRT] = shirt;
        elements[ElementType.PANTS] = pants;
        elements[ElementType.SHOES] = shoes;

        elementColors[ElementType.SHIRT] = new DwarfGame.DwarfColor(0, 0, 0, "white");
        elementColors[ElementType.PANTS] = new DwarfGame.DwarfColor(0, 0, 0, "white");
        elementColors[ElementType.SHOES] = new DwarfGame.DwarfColor(0, 0, 0, "white");
    }

    /// <summary>
    /// Copies every part's colour each frame, so a change made through setColor appears on the next
    /// frame.
    /// </summary>
    void Update() 
    {
        elements[ElementType.SHIRT]._ColorR = elementColors[ElementType.SHIRT].red;
        elements[ElementType.SHIRT]._ColorG = elementColors[ElementType.SHIRT].green;
        elements[ElementType.SHIRT]._ColorB = elementColors[ElementType.SHIRT].blue;

        elements[ElementType.PANTS]._ColorR = elementColors[ElementType.PANTS].red;
        elements[ElementType.PANTS]._ColorG = elementColors[ElementType.PANTS].green;
        elements[ElementType.PANTS]._ColorB = elementColors[ElementType.PANTS].blue;

        elements[ElementType.SHOES]._ColorR = elementColors[ElementType.SHOES].red;
        elements[ElementType.SHOES]._ColorG = elementColors[ElementType.SHOES].green;
        elements[ElementType.SHOES]._ColorB = elementColors[ElementType.SHOES].blue;
    }

    /// <summary>
    /// Only replaces the stored colour; the component itself changes when Update next runs.
    /// </summary>
    public void setColor(ElementType element, DwarfGame.DwarfColor color) 
    {
        elementColors[element] = color;
    }
}
