/*
 * Parses an embedded markup string with XmlDocument and turns it into uGUI objects under this
 * transform. RenderXobj recurses through the tree: each div becomes a GameObject with a
 * VerticalLayoutGroup holding its rendered children. Other elements go to RenderXobjElement, which
 * makes Text for p, an asynchronously loaded Image for img and a fixed-height spacer for br.
 * GetXobjText turns inline markup inside a p into Unity rich-text tags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class XobjVisor : MonoBehaviour {
    //-----Visor Atributos -----
	 [Header("Visor properties")]
     [SerializeField] private Font _font;
     [SerializeField] private FontStyle _fontStyle;
     [SerializeField] private int _fontSize = 50;
     [SerializeField] private Color _fontColor = new Color(17/255.0f, 36/255.0f, 81/255.0f);
     [SerializeField] private float _lineBreakSize = 50;
    //-------Xotalver-------
     private string XobjData = @"
        <div>
            <div>
	            <p>
		            Recuerda que un método sencillo para comparar fracciones es homogeneizarlas primero y luego, cuando tengas fracciones homogéneas (fracciones con igual denominador), compara los numeradores.
	            </p>
            </div>
            <divss>
	            <p>
		            Recuerda que un método sencillo para comparar fracciones es homogeneizarlas primero y luego, cuando tengas fracciones homogéneas (fracciones con igual denominador), compara los numeradores.
	            </p>
            </divss>
            <div>
	            <br />
	            <p> 
		            <strong>Por ejemplo</strong>, si te piden ordenar las siguientes fracciones de menor a mayor:<br /> 
	            </p>
	            <br />
	            <img class=""img-responsive"" src=""advice_636544494_0.png"" width=""480"" />
	            <br />
	            <p>Homogeneizamos primero:</p>
	            <br />
	            <img class=""img-responsive"" src=""advice_258166853_1.png"" width=""480"" />
	            <br />
	            <p>Y finalmente ordenamos las fracciones que nos dieron originalmente.</p>
	            <br />
	            <img class=""img-responsive"" src=""advice_767599108_2.png"" width=""480"" />
            </div>
        </div> ";
    
    private enum XobjType
    {
            None, Image, Text, Space
    }
    
    
    //////Metodo carga imagenes
    public void OnAsyncImageRequest(string imageInfo, Image img)
    {
        // The sprite arrives later, through AppAssetsManager's callback; until then the Image has
        // none.
        StartCoroutine(AppAssetsManager.ReadImageFromLocal(imageInfo, ImgResType.Advice, (sprite) =>
            {
            img.sprite = sprite;
            }));  
    }
    //inicio
    void Start () {

        XmlDocument xobj = new XmlDocument();
        xobj.LoadXml(XobjData); //Load a string
        
        GameObject Rendered = RenderXobj(xobj.FirstChild); //Get the first element (not #text) and parse in the method RemderXobj
        Rendered.transform.SetParent(transform,false); //senda Rendered XobjVisor
	}
    //Transforma en arbol xotalver en objetos para mostrar
    GameObject RenderXobj(XmlNode xobjData)
    {
        // Only element nodes render; text, whitespace and comment nodes return null and are
        // skipped by the div loop.
        if (xobjData.NodeType == XmlNodeType.Element) //Determina el tipo de nodo es element
        {
            GameObject go;

            if (xobjData.Name == "div") //determina si es un contenedor
            {
                go = new GameObject();
                go.AddComponent<VerticalLayoutGroup>();

                foreach (XmlNode child in xobjData.ChildNodes)
                {
                    var renderedChild = RenderXobj(child);
                    if(renderedChild != null)
                        renderedChild.transform.SetParent(go.transform,false);
                }
            }
            else
            {
                go = RenderXobjElement(xobjData); //Egresa al metodo RenderXobjElement
            }
            
            // An element with any other name, such as divss, reaches the default case of
            // RenderXobjElement and becomes an empty object named after it; its children are not
            // rendered.
            go.name = xobjData.Name;
            return go;
        }
        return null; //Elementos que no son element
    }

    GameObject RenderXobjElement(XmlNode xobjData)
    {
        GameObject go = new GameObject();
        switch (xobjData.Name)
        {
            case "p":
                Text text = go.AddComponent<Text>();
                text.text = GetXobjText(xobjData);
                text.font = _font;
                text.fontStyle = _fontStyle;
                text.fontSize = _fontSize;
                text.color = _fontColor;
                break;
            case "img":
                // The src value is passed unchanged as the file name for ImgResType.Advice; width
                // and class are not read.
                string ImgInfo = xobjData.Attributes["src"].Value;
                Image img = go.AddComponent<Image>();
                OnAsyncImageRequest(ImgInfo, img);
                break;
            case "br":
                LayoutElement br = go.AddComponent<LayoutElement>();
                // Each br adds a spacer of _lineBreakSize, 50 by default, in the parent layout.
                br.minHeight = _lineBreakSize;
                break;
            default: //None
                break;
        }

        return go;
    }

    string GetXobjText(XmlNode xobjData)
    {
        // Markup tags renamed for Unity rich text; "strong" becomes bold "b" and "em" becomes
        // italic "i".
        Dictionary<string, string> htmltags = new Dictionary<string, string>()
        {
            {"strong","b"},
            {"em","i"}
        };
        
        // InnerXml keeps nested tags, so markup such as strong reaches the regex below as text.
        string rt = xobjData.InnerXml;
        
        rt =rt.Trim();
        //Region encuentra la etiqueta de apertura (de esta <x> _asd_ </x>) es < _asd_ ~>
        MatchCollection openTags = Regex.Matches(rt, "<[^>]*>");

        foreach (Match _openTag in openTags)
        {
            if (_openTag.Value.Length > 2)
            {
                // Strips the angle brackets and a leading slash, then cuts at the first whitespace
                // to get the bare name: "<br />" gives "br".
                string openTagValue = _openTag.Value.Substring(1, _openTag.Value.Length - 2).Trim();

                if (openTagValue.StartsWith("/"))
                    openTagValue = openTagValue.Remove(0, 1).Trim();
                else if (openTagValue.EndsWith("\\"))
                    openTagValue = openTagValue.Remove(0, openTagValue.Length - 1).Trim();
                else
                {
                }

                Match tagValue = Regex.Match(openTagValue, @"\s");
                if (tagValue.Success)
                    openTagValue = openTagValue.Substring(0, tagValue.Index);

                // posi points just past the name, so only the name is swapped and the rest of the
                // tag is kept: "<strong>" becomes "<b>" and "</strong>" becomes "</b>". Tags not
                // in htmltags, such as br, are removed. Replace drops every copy of the tag at
                // once, so later matches of the same tag find nothing.
                int posi = _openTag.Value.IndexOf(openTagValue) + openTagValue.Length;
                rt = rt.Replace(_openTag.Value, htmltags.ContainsKey(openTagValue) ? _openTag.Value.Substring(0, posi).Replace(openTagValue, htmltags[openTagValue]) + _openTag.Value.Substring(posi) : string.Empty);
            }
        }

        return rt.Trim();
    }
}
