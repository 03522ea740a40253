/*
 * On release, reads the number after the first underscore in the parent's name and jumps the
 * tutorial to it, counting from zero.
 */
using UnityEngine;
using System;

public class UI_TutorialButton : MonoBehaviour {

	public UI_Tutorial_Manager	tut_man;

	void OnPress(bool isPressed) {
		if(!isPressed) {
			// A parent named "Step_3" gives "3" and instruction 2; a name without a numeric part
			// after an underscore makes the conversion throw.
			string[] tok = transform.parent.name.Split(new char[] { '_' }, 2);
			print("pressed inst: " + transform.parent.name);
			tut_man.Jump_To_Instruction(Convert.ToInt32(tok[1])-1);
		}
	}

}
