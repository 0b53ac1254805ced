using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.ServiceLayer;
using UnityEngine;
using Svelto.Tasks;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Loads the player's garage slots and rebuilds the slot cache in GameState.adlo from the reply.
/// </summary>
internal sealed class GarageSlotsRequest : PhotonCommandRequest<GarageSlotsResponse>, IAnswerOnComplete<GarageSlotsResponse>, ayq
    {
        private Action<bool> _onComplete;
        private bool _isDone;
        private float _progress;
        
        public GarageSlotsRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602755011), 0)
        {}

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void AddOnComplete(Action<bool> a)
        {
            _onComplete += a;
        }
        
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void RemoveOnComplete(Action<bool> a)
        {
            _onComplete -= a;
        }

        public bool isDone { get { return _isDone; } }
        private void SetDone(bool a)
        {
            _isDone = a;
        }

        public float progress
        {
            get { return _progress; }
        }

        private void SetProgress(float a)
        {
            _progress = a;
        }

        public IAbstractTask OnComplete(Action<bool> a)
        {
            // This path is not synchronized, unlike AddOnComplete.
            _onComplete += a;
            return this;
        }

        public IServiceRequest SetAnswer(IServiceAnswer<GarageSlotsResponse> a)
        {
            answerHandler = a;
            return this;
        }

        protected override byte GetOperationCode()
        {
            return 40;
        }

        protected override OperationRequest CreateOperationRequest()
        {
            return new OperationRequest
            {
                Parameters = new Dictionary<byte, object>(),
                OperationCode = GetOperationCode()
            };
        }

        
        protected override GarageSlotsResponse ParseResponse(OperationResponse response)
        {
            var test = new GarageSlotsResponse();
            var slotDependencies = new List<GarageSlotDependency>();
            // Parameter 44 maps slot ids to per-slot tables; parameter 43 is the id returned as
            // createdSlotId.
            var dictionary = (Dictionary<int, Hashtable>) response.Parameters[44];
            var num = Convert.ToInt32(response.Parameters[43]);
            GameState.adln = new uint[]
            {
                (uint)num
            };
            test.createdSlotId = (uint)num;
            // The cache is cleared before the loop, so the ContainsKey lookup below only finds a
            // slot met earlier in this same reply.
            GameState.adlo.Clear();
            var enumerator = dictionary.GetEnumerator();
            
            while (enumerator.MoveNext())
            {
                var keyValue = enumerator.Current;
                var hashtable = keyValue.Value;
                var key = keyValue.Key;
                var garageSlotDependency = new GarageSlotDependency((uint)key);
                garageSlotDependency.name = (string)hashtable["Name"];
                garageSlotDependency.robotTier = (uint)Convert.ToInt32(hashtable["RobotTier"]);
                garageSlotDependency.numberCubes = Convert.ToUInt32(hashtable["NumberCubes"]);
                garageSlotDependency.canBeRewarded = Convert.ToBoolean(hashtable["CanBeRewarded"]);
                garageSlotDependency.crfId = (uint)Convert.ToInt32(hashtable["CRFId"]);
                // A slot can be rated only with a nonzero CRF id that has not been rated yet.
                garageSlotDependency.canBeRated = garageSlotDependency.crfId > 0u && !Convert.ToBoolean(hashtable["HasBeenRated"]);
                var dictionary2 = (Dictionary<string, int>)hashtable["SunkCubes"];
                var dictionary3 = new Dictionary<uint, uint>();
                var enumerator2 = dictionary2.GetEnumerator();
                while (enumerator2.MoveNext())
                
                {
                    var keyValue2 = enumerator2.Current;
                    // Sunk cube keys arrive as hex strings and become uint ids; FormatHexId turns
                    // them back into eight-digit hex.
                    dictionary3[Convert.ToUInt32(keyValue2.Key, 16)] = (uint)keyValue2.Value;
                }
                garageSlotDependency.sunkCubes = dictionary3;
                garageSlotDependency.roboClass = (RobotClass)System.Convert.ToInt32(hashtable["RoboClass"]);
                // The two halves are read as Int64 and then truncated to uint, so each must fit in
                // 32 bits.
                var highData = (uint)System.Convert.ToInt64(hashtable["LeagueSlotIdHigh"]);
                var lowData = (uint)System.Convert.ToInt64(hashtable["LeagueSlotIdLow"]);
                garageSlotDependency.uniqueSlotId = new UniqueSlotIdentifier(highData, lowData);
                garageSlotDependency.remoteThumbnailVersionNumber = System.Convert.ToUInt32(hashtable["ThumbnailVersion"]);
                garageSlotDependency.robotRanking = System.Convert.ToSingle(hashtable["RobotSynergyScore"]);
                slotDependencies.Add(garageSlotDependency);
                var garageSlotData = new GarageSlotData();
                if (GameState.adlo.ContainsKey(garageSlotDependency.garageSlot))
                {
                    garageSlotData = GameState.adlo[garageSlotDependency.garageSlot];
                }
                garageSlotData.name = garageSlotDependency.name;
                garageSlotData.roboclass = garageSlotDependency.roboClass;
                garageSlotData.robotTier = garageSlotDependency.robotTier;
                garageSlotData.uniqueId = garageSlotDependency.uniqueSlotId;
                GameState.adlo[garageSlotDependency.garageSlot] = garageSlotData;
            }
            test.slots = slotDependencies;
            // Completion fires inside parsing, before the caller receives the returned response.
            SetDone(true);
            SetProgress(1f);
            if (_onComplete != null)
            {
                _onComplete(true);
            }
            return test;
        }
        public static string FormatHexId(uint id)
        {
            // Left-pads to eight hex digits. Example: 255 gives "000000ff".
            return Convert.ToString((long)id, 16).PadLeft(8, '0');
        }
    }
