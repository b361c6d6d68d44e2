using System;
using UnityEngine;

namespace Common.FSM
{
	/// <summary>
	/// This is the base for state actions. The owning state is fixed at construction, and every
	/// hook does nothing unless overridden.
	/// </summary>
	public class FSMAction
	{
		private readonly FSMState owner;

		public FSMAction(FSMState owner)
		{
			// A null owner is accepted as given.
			this.owner = owner;
		}

		/// <summary>
		/// Returns the state that owns this action.
		/// </summary>
		public FSMState GetOwner()
		{
			return owner;
		}

		/// <summary>
		/// Called once when the Action is entered.
		/// </summary>
		public virtual void OnEnter()
		{
		}

		/// <summary>
		/// Called by owner Finite State Machine to update the action. Override to provide functionality
		/// for the action in a derived class.
		/// </summary>
		public virtual void OnUpdate()
		{
		}

		/// <summary>
		/// Called by the owning FSM when state is exited. Override to provide functionality in
		/// derived classes.
		/// </summary>
		public virtual void OnExit()
		{
		}
	}
}
