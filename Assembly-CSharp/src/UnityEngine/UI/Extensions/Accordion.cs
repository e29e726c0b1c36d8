/*
 * Holds the accordion's transition style and duration in serialized fields behind public
 * properties. RequireComponent makes Unity add the layout, size-fitter and toggle group components
 * with it.
 */
namespace UnityEngine.UI.Extensions 
{
	[AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
	[RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
	public class Accordion : MonoBehaviour {
		[SerializeField]
		private Transition m_Transition = Transition.Instant;
		[SerializeField]
		private float m_TransitionDuration = 0.3f;
		
		public Transition transition
		{
			get {return m_Transition ;}
			set {m_Transition = value;}
		}
		
		public float transitionDuration
		{
			get {return m_TransitionDuration ;}
			set {m_TransitionDuration = value;}
		}
		
		/// <summary>
		/// Instant is the default transition, with a duration of 0.3.
		/// </summary>
		public enum Transition
		{
			Instant,
			Tween
		}

	}
}
