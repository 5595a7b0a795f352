/*
 * Base skill requirement: Init stores the id, manager, player and skill view, and Check then
 * combines two overridable tests that pass by default. Init must come first, because subclass
 * tests read PlayerModel.
 */
namespace Assets.Core.Models.Battle.Skills.UseRequirement {


    public class SkillRequirementBase {

        protected Models.Skills.SkillView SkillView;
        protected PlayerModel PlayerModel;
        protected Manager.GameManager Manager;

        public string Id { get; private set; }

		public virtual void Init(string id, Manager.GameManager manager, PlayerModel playerModel, Models.Skills.SkillView skillView) {
            this.Id = id;
            this.Manager = manager;
            this.PlayerModel = playerModel;
            this.SkillView = skillView;
		}

		protected virtual bool CheckTarget() {
            return true;
		}

		/// <summary>
		/// &amp;&amp; short-circuits, so CheckUse runs only when CheckTarget passes.
		/// </summary>
		public bool Check() {
			return CheckTarget() && CheckUse();
		}

		protected virtual bool CheckUse() {
            return true;
		}
    }
}
