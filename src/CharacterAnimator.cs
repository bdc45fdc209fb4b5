/*
 * Receives an attack index and passes it on to the linked characterController.
 */
using UnityEngine;

public class CharacterAnimator : MonoBehaviour {
	public characterController character;

	void Attack(int fght)
	{		
		character.AttackFight = fght;

	}

	void HitAttack(int fght)
	{
		character.Hit (fght);
	}

	}
