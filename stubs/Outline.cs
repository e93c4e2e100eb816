// Stand-in for the outline effect asset: while enabled its object shows an outline.
using UnityEngine;

public class Outline : Behaviour { }
