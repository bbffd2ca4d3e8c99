using UnityEngine;
using System.Collections;
using System.Xml;

[RequireComponent (typeof(BoxCollider))]
[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]

public class SplashIphone_Code:MonoBehaviour
{
	
	private Mesh MyMesh;
	private Shader MyShader;
	private Vector3[] newVertices;
	private Vector2[] newUV;
	private int[] newTriangles;
	private WWWForm SendStatistics;
	private WWW XMLRequest;
	private float size  =0.5f;
	private string URL;
	private string XMLDats;
	private string XMLNew;
	private int ShowBanner;
	private int TempShows;
	private Vector3 MyPosition;
	private XmlDocument Reader = new XmlDocument();
	private string URLSend = string.Empty;
	private string LanguageVal = string.Empty;
	private bool NeutralSlider = true;
	
	void Awake()
	{
		if((float)Screen.width/Screen.height>=0.75f)
		{
			//El tamaño no corresponde al del iPhone
			Destroy(this);
			return;
		}
		
		if(Application.systemLanguage.Equals(SystemLanguage.Portuguese))
		{
			//Portugués
			LanguageVal = "portugues%20latinoamerica";
		}
		else
		{
			//Español
			LanguageVal = "espanol%20latinoamerica";
		}
		URL = "http://banners.example/xml/banner.php?language="+LanguageVal+"&type=splash&device=iphone";
		XMLDats = "SplashIphone";
		
		Debug.Log(XMLDats);
	}
	
	public void StartMyElements()
	{
		//Creo las mallas con las coordenadas de cada vértice, así puedo cargarle una textura
		MyMesh = new Mesh();
		
		if(Shader.Find("2D/Texture Color Alpha"))
		{
			//Asigno el shader básico, al mesh;
			MyShader = Shader.Find("2D/Texture Color Alpha");
		}
		else
		{
			MyShader = Shader.Find("Self-Illumin/Bumped Specular");
		}
		
		renderer.material.shader = MyShader;
		
		transform.localScale = new Vector3(5f,7.5f,1f);
		
		//Creo los vértices del plano
		newVertices = new Vector3[]{new Vector3 (-size, -size, 0f),
									new Vector3 (size, -size, 0f),
									new Vector3 (size, size, 0f),
									new Vector3 (-size, size, 0f)};
	
		//Creo las coordenadas de textura necesarias para el mesh
		newUV = new Vector2[]{  new Vector2 (1, 0),
								new Vector2 (0, 0),
								new Vector2 (0, 1),
								new Vector2 (1, 1)};
		
		//Creo los triángulos que serán necesarios para crear el plano
		newTriangles = new int[]{0,1,2,0,2,3};
		
		//Limpio el mesh, si es que no está vacío
		MyMesh.Clear();
		
		//Le asigno a este mesh los vértices
		MyMesh.vertices = newVertices;
		//Le asigno los UV's que correspondan
		MyMesh.uv = newUV;
		//Le asigno los triángulos correspondientes
		MyMesh.triangles = newTriangles;
		
		//Recalculo las normales (muy importante para que se le aplique la textura correctamente
		MyMesh.RecalculateNormals();
		
		//Asigno este mesh al MeshFilter necesario para que se muestre
		GetComponent<MeshFilter>().mesh = MyMesh;
		
		collider.enabled = false;
		GetComponent<BoxCollider>().size = new Vector3(1,1,1);
		
		//Transparento la alpha del material al principio
		renderer.material.color = new Color(0,0,0,0);
		
		if(this.transform.childCount>0)
		{
			//Si tiene hijos...
			
			foreach(Transform MyChildren in this.transform)
			{
				//foreach a cada uno de los hijos
				MyChildren.renderer.enabled = false;
				MyChildren.renderer.material.color = Color.clear;
			}
		}
	}
	
	private IEnumerator Start()
	{
		Debug.Log(URL);
		XMLRequest = new WWW(URL);
		yield return XMLRequest;
		
		if(XMLRequest.error==null)
		{
			StartMyElements();
			//Carga los datos del XML
			Reader.XmlResolver = null;
			Reader.LoadXml(XMLRequest.text);
			
			//Empieza la función que recoge los datos del XML
			ReadXMLNodes(Reader.SelectNodes("banner"));
		}
		else
		{
			//Si no se carga, mandar mensaje
			Debug.Log("Error de lectura: "+XMLRequest.error);
		}
	}
	
	public void ReadXMLNodes(XmlNodeList Nodes)
	{
		foreach(XmlNode Node in Nodes)
		{
			//Lee el nodo de Nombre y conseguir su valor
			URLSend = Node.SelectSingleNode("url").InnerText;
			URL = Node.SelectSingleNode("location").InnerText;
			TempShows = int.Parse(Node.SelectSingleNode("numViews").InnerText);
			TempShows += ShowBanner;
		}
		
		URL = URL.Replace(" ",string.Empty);
		
		//De los datos capturados en el XML, sacar los que se necesiten
		StartCoroutine(SetTextureBanner(URL));//Llama la función de Corutina para cargar la textura
	}
	
	private void Update()
	{
		if(Input.touchCount>0)
		{
			Touch MyTouch = Input.GetTouch(0);
			RaycastHit MyRayHit;
			
			foreach(Camera MyCamera in FindObjectsOfType(typeof(Camera)))
			{
				//En caso de que casteo un rayo a la imagen...
				Ray MyRay = MyCamera.ScreenPointToRay(MyTouch.position);
				
				if(collider.Raycast(MyRay,out MyRayHit,100))
				{
					if(MyTouch.phase==TouchPhase.Began)
					{
						NeutralSlider = true;
					}
					else if(MyTouch.phase==TouchPhase.Moved)
					{
						//Drag
						NeutralSlider = false;
					}
					else if(MyTouch.phase==TouchPhase.Ended && NeutralSlider)
					{
						OnMouseUp();
					}
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			//Si presiona Escape, cierra la aplicación
			Application.Quit();
		}
	}
	
	private void OnMouseDown()
	{
		MyPosition = transform.position;
	}
	
	private void OnMouseUp()
	{
		if(MyPosition == transform.position || NeutralSlider) //No lo mueve
		{
			Debug.Log(URLSend);
			//Abrir URL
			Application.OpenURL(URLSend.Trim());
		}
	}
	
	private IEnumerator SetTextureBanner(string URLTexture)
	{
		//Se dirige a un link y este link carga la textura que recogió del XML
		WWW NewTexture = new WWW(("http://banners.example/"+URLTexture).Trim());
		yield return NewTexture;
		
		if(NewTexture.error!=null)
		{
			Debug.Log("There's no texture in this site");
		}
		else
		{
			//Carga la textura en el material del plano, y le cambia su alpha nuevamente a 255
			renderer.material.mainTexture = NewTexture.texture;
			renderer.material.color = new Color(1,1,1,1);
			
			if(this.transform.childCount>0)
			{
				//Si tiene hijos...
				
				foreach(Transform MyChildren in this.transform)
				{
					//foreach a cada uno de los hijos
					MyChildren.renderer.enabled = true;
					MyChildren.gameObject.renderer.material.color = new Color(1,1,1,1);
				}
			}
			
			ShowBanner++;
			collider.enabled = true;
		}	
	}
}
