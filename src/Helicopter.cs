using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
public class Helicopter : MonoBehaviour {

	#region Engine

	[System.Serializable]
	public class EngineConfiguration
	{
		public bool engineOn;
		[System.NonSerialized]
		public bool isAccelerating;
		[Range(0.0F,1.2F)]
		public float enginePower; //Potência do motor
		public float engineAcceleration = .2F; //Taxa de aumento de potência do motor
		public float engineDesacceleration = .1F; //Taxa de diminuicao de potência do motor
		public float smoothAddPower = .5F; //Balancear o aumento de potencia
		public int engineForce = 15000; //Força do motor
	}
	#endregion
	public EngineConfiguration engineConfiguration = new EngineConfiguration ();

	#region Velocity

	[System.Serializable]
	public class VelocityConfiguration
	{
		public float rotorVelocity = 2500F; //Velocidade das helíces
		public float maxVelocity = 30F; //Velocidade máxima em linha reta
		public float maxUpVelocity = 3F; //Velocidade máxima de sobe
		public float stabilizeVerticalVelocity = 1F; //Potência de estabilização vertical
	}
	#endregion
	public VelocityConfiguration velocityConfiguration = new VelocityConfiguration ();

	#region Rotation

	[System.Serializable]
	public class RotationConfiguration
	{	
		public float spinSensitive = .8F; //Sensibilidade de rotação
		public float turnSensitive = .8F; //Sensibilidade de virar
		[Range(0,90F)]
		public float maxRotation = 90f; //Rotação máxima
		public float stabilizeRotation = .8F; //Estabilidade de rotação
	}
	#endregion
	public RotationConfiguration rotationConfiguration = new RotationConfiguration ();

	public Rigidbody rb; //Rigidbody do helicóptero, onde serão adicionadas as rotações transformadas em forças
	private bool breaked; //Helicóptero foi destruído?
	#region AudioComponents

	public AudioSource audSource;
	#endregion
	#region Rotors

	public Transform mainRotor; //TransformR do rotor principal
	public Transform tailRotor; //TransformR do rotor traseiro
	#endregion
	#region Inputs

	public float throttleInput; //Controle do sobe e desce
	public float turnInput; //Controle do virar
	public float pitchInput; //Controle da inclinação
	public bool isAccelerating;
	public string throttleAxis = "Vertical"; //Eixo que controlará o sobe e desce
	public string turnAxis = "Horizontal"; //Eixo que controlará o virar
	public string pitchAxis = "Pitch"; //Eixo que controlará a inclinação, deve ser configurado
	#endregion

	void Start () {
		//Iniciar helicóptero com a potência do motor zerada

		audSource.volume = engineConfiguration.enginePower;
		audSource.pitch = engineConfiguration.enginePower;

	}

	public void Breaked(){
		//Destruir helicóptero
		breaked = true;
		engineConfiguration.engineOn = false;
	}

	void Update () {


		#region Inputs
		//Inputs dos controles
		throttleInput = Mathf.Clamp (Input.GetAxis (throttleAxis), -1f, 1f); //Sobe e desce
		turnInput = Mathf.Clamp (Input.GetAxis (turnAxis), -1f, 1f); //Virar
		pitchInput = Mathf.Clamp (Input.GetAxis (pitchAxis), -1f, 1f); //Inclinação
		#endregion

		//Se não for destruído
		if (!breaked) {
			Rotor ();
		} else {
			//Último força, som não é necessário, apenas manterei a potência zerada
			engineConfiguration.enginePower = 0;
		}
		Sound ();
		Inputs ();
		Engine ();
		StabilizeRotation ();
	}

	void Engine(){
		//Se o motor estiver ligado
		if (engineConfiguration.engineOn) {
			//Aumentar potência do motor até o máximo que será 1
			if (engineConfiguration.enginePower < 1f && !engineConfiguration.isAccelerating)
				engineConfiguration.enginePower += Time.deltaTime * engineConfiguration.engineAcceleration;
		}
		//Desligar vai diminuir a potência até chegar a 0
		else if (engineConfiguration.enginePower > 0.0)
			engineConfiguration.enginePower -= Time.deltaTime * engineConfiguration.engineDesacceleration;
		else
			engineConfiguration.enginePower = 0.0f;
	}

	void Inputs(){
		if (engineConfiguration.enginePower >= 0.8)
		{
			//Se clicar pra cima porém a potência seja maior que 1
			if (CrossPlatformInputManager.GetAxisRaw(throttleAxis) > 0f && engineConfiguration.enginePower >= 1f) {
				isAccelerating = true;
				engineConfiguration.enginePower = Mathf.MoveTowards (engineConfiguration.enginePower, 1.25f, Time.deltaTime * engineConfiguration.smoothAddPower);
			}
			//Se não estiver pressionado nada e a potência for maior que 1
			if (CrossPlatformInputManager.GetAxisRaw(throttleAxis) == 0F && engineConfiguration.enginePower >= 1.0F) {
				isAccelerating = false;
				engineConfiguration.enginePower = Mathf.MoveTowards (engineConfiguration.enginePower, 1f, Time.deltaTime * engineConfiguration.smoothAddPower);
			}
			//Se clicar pra baixo porém a potência seja maior que 1
			if (CrossPlatformInputManager.GetAxisRaw(throttleAxis) < 0f && engineConfiguration.enginePower >= 0.8f) {
				engineConfiguration.isAccelerating = true;
				engineConfiguration.enginePower = Mathf.MoveTowards (engineConfiguration.enginePower, 0.8f, Time.deltaTime * engineConfiguration.smoothAddPower);
			}
			//Se o controle do sobe e desce estiver desativado e a potência seja o mínimo
			else if (CrossPlatformInputManager.GetAxisRaw(throttleAxis) == 0F) { 
				engineConfiguration.isAccelerating = false;
				if (CrossPlatformInputManager.GetAxisRaw(throttleAxis) == 0f && engineConfiguration.enginePower >= 1f) {
					engineConfiguration.enginePower = Mathf.MoveTowards (engineConfiguration.enginePower, 1f, Time.deltaTime * engineConfiguration.smoothAddPower);
				}

			}

			//Se a inclinação deste helicóptero for para cima, deverá aumentar a potência do motor e rotacionar no eixo x
			if (CrossPlatformInputManager.GetAxis (pitchAxis) > 0.2f) {  
				transform.localRotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (rotationConfiguration.maxRotation, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), Time.deltaTime * CrossPlatformInputManager.GetAxis (pitchAxis) * (rotationConfiguration.spinSensitive * engineConfiguration.enginePower));
				engineConfiguration.enginePower = 1.15f;
			}
			//Se a inclinação deste helicóptero for para cima, deverá diminuir a potência do motor e rotacionar no eixo x
			if (CrossPlatformInputManager.GetAxis (pitchAxis) < -0.2f) { 
				transform.localRotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (-rotationConfiguration.maxRotation, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), Time.deltaTime * (rotationConfiguration.spinSensitive * engineConfiguration.enginePower));
				engineConfiguration.enginePower = 1.15f;
			}
			//Se virar para esquerda, deverá aumentar a potência e rotacionar o eixo y
			if (CrossPlatformInputManager.GetAxis(turnAxis) > 0.2f) { 
				transform.Rotate (new Vector3 (0, 50 * Time.deltaTime * engineConfiguration.enginePower * rotationConfiguration.turnSensitive, 0));
			}
			//Se virar para direita, deverá aumentar a potência e rotacionar o eixo y
			if (CrossPlatformInputManager.GetAxis(turnAxis) < -0.2f) {
				transform.Rotate (new Vector3 (0, -50 * Time.deltaTime * engineConfiguration.enginePower * rotationConfiguration.turnSensitive, 0));
			}
		}

	}

	void FixedUpdate()
	{
		//Executar aceleracao
		if (isAccelerating)
		Acceleration ();
		//Se o motor estiver ligado e a potência for maior que a mínima será adicionado força contrária a gravidade do rigidbody
		if (engineConfiguration.engineOn && engineConfiguration.enginePower >= 0.8) {
			LimitVelocity ();
		}
		//Estabilizacao da subida e descida
		if (engineConfiguration.engineOn) {
			StabilizeVerticalVelocity ();
		}
	}

	void Sound(){
		//Som de acordo com a potência
		audSource.volume = engineConfiguration.enginePower;
		audSource.pitch = engineConfiguration.enginePower;

		//Som liga sempre que o motor estiver ligado
		if (engineConfiguration.engineOn) {
			if (audSource.enabled == true && !audSource.isPlaying) {
				audSource.Play ();
			}
		} 
		//Som desliga somente quando o volume for 0 ou helicóptero estiver destruído
		else if (audSource.isPlaying) {
			if (audSource.volume <= 0 || breaked) {
				audSource.Stop ();
			}
		}
	}

	void Rotor(){
		//As hélices serão aceleradas de acordo com a potência
		mainRotor.Rotate (new Vector3 (0, engineConfiguration.enginePower * Time.deltaTime * velocityConfiguration.rotorVelocity, 0));
		tailRotor.Rotate (new Vector3 (0, 0, -engineConfiguration.enginePower * Time.deltaTime * velocityConfiguration.rotorVelocity));
	}

	void Acceleration(){
		//Adicionar força contra a gravidade
		rb.AddRelativeForce (new Vector3(0, engineConfiguration.engineForce * engineConfiguration.enginePower, 0));
	}
	void StabilizeVerticalVelocity(){
		//Se a velocidade do rigidbody for menor que 0
		if (rb.velocity.y < 0.0f) {
			//Adicionar força pra cima
			rb.AddRelativeForce (new Vector3 (0, rb.mass * (Physics.gravity.y * -1) * (velocityConfiguration.stabilizeVerticalVelocity * engineConfiguration.enginePower), 0));        
		}
	}

	void StabilizeRotation(){
		//Se as rotações x e z forem diferentes zero contínuas será adicionada uma força para estabilizá-las, gerando um efeito de desaceleração após inclinação
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (transform.rotation.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), Time.deltaTime * (rotationConfiguration.stabilizeRotation * engineConfiguration.enginePower));
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.z), Time.deltaTime * (rotationConfiguration.stabilizeRotation * engineConfiguration.enginePower));
	}

	void LimitVelocity(){
		//Limite de velocidade se for alcançado a diagonal terá força vertical e horizontal dividida pela velocidade maior que a Configurada
		float clampedX = Mathf.Clamp (rb.velocity.x, -velocityConfiguration.maxVelocity, velocityConfiguration.maxVelocity);
		float clampedY = Mathf.Clamp (rb.velocity.y, rb.velocity.y, velocityConfiguration.maxUpVelocity);
		float clampedZ = Mathf.Clamp (rb.velocity.z, -velocityConfiguration.maxVelocity, velocityConfiguration.maxVelocity);

		rb.velocity = new Vector3(clampedX, clampedY, clampedZ);
	}
}
