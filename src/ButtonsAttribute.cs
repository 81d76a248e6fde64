/*
 * Collects one or more label and method-name pairs into the buttons list; each constructor only
 * appends Btn entries, so the attribute holds data and does nothing by itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ButtonsAttribute: PropertyAttribute
{
    public List<Btn> buttons            = new List<Btn>();

    public ButtonsAttribute(string label, string method)
    {
        buttons.Add(new Btn(label,method)) ;
    }

    public ButtonsAttribute(string[] labels, string[] methods)
    {
        // Loops over labels, so methods needs at least as many entries as labels or the indexing
        // throws.
        for(int i = 0; i < labels.Length; i++) {
            buttons.Add(new Btn(labels[i],methods[i])) ;
        }
    }

    public ButtonsAttribute(params string[] labelMethodPairs)
    {
        // Reads alternating label, method entries, so an odd count makes the final i+1 index
        // throw.
        for(int i = 0; i < labelMethodPairs.Length; i+=2) {
            buttons.Add(new Btn(labelMethodPairs[i],labelMethodPairs[i+1])) ;
        }
    }

    public ButtonsAttribute(Btn btn)
    {
        buttons.Add(btn);
    }

    public ButtonsAttribute(params Btn[] btns) {
        foreach(var btn in btns) {
            buttons.Add(btn);
        }
    }
}

public class Btn : object
{
    public string           method;
    public string           label;
    
    /// <summary>
    /// The single string is used as both the shown label and the method name.
    /// </summary>
    public Btn(string method)
    {
        this.label          = method;
        this.method         = method;
    }

    public Btn(string label, string method) : base() 
    {
        this.label          = label;
        this.method         = method;
    }
}
