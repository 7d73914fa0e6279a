#if UNITY_EDITOR || UNITY_STANDALONE
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.config;
using UnityEngine;

namespace mastermind.hol.battlesim.model 
{
	public interface IBattleCharacterFactory
	{
		void CreateCharactersAndAddToBattle(IBattleConfig battleConfig, IBattleModel battleModel, double now, System.Action<List<IBattleCharacter>, bool> callback);
		IBattleCharacter CreateCharacter(BattleHeroConfig battleHeroConfig, IBattleModel battleModel, double now, System.Action<IBattleCharacter> callback);
		void CreateGameObjectAndAddToScene(IBattleCharacter character, System.Action<IBattleCharacter, bool> callback);
		void LoadAnimationData(IBattleCharacter battleCharacter, System.Action<IBattleCharacter> callback);

		void CreateCharacterGameObject(BattleHeroConfig battleHeroConfig,
									   GameObject parent, 
									   bool useCache,
									   System.Action<BattleHeroConfig, GameObject, bool> callback);

		IBattleCharacter CharacterWithConfig(BattleHeroConfig battleHeroConfig);
		void ReleaseCharacterGameObject(IBattleCharacter battleCharacter);
		void ReleaseCharacterGameObject(string cacheKey, GameObject heroGameObject);
		void ClearCharacterCache();
	}
}
#endif
