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
/// Fetches the cube database version from the server, or answers from GameState.adnf when a version
/// is already held, so the operation is sent at most once per cached value.
/// </summary>
internal sealed class RatingRequest : PhotonServiceRequest, IAnswerOnComplete<gd>, bjt
    {
        private Action<bool> _onComplete;
        private bool _isDone;
        private float _progress;
        
        public RatingRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602755135), 0)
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
            // Unlike AddOnComplete this is not synchronized; callers that subscribe from several
            // threads should go through the locked path.
            _onComplete += a;
            return this;
        }

        public IServiceRequest SetAnswer(IServiceAnswer<gd> a)
        {
            answerHandler = a;
            return this;
        }

        protected override byte GetOperationCode()
        {
            return 34;
        }

        protected override OperationRequest CreateOperationRequest()
        {
            return new OperationRequest
            {
                Parameters = new Dictionary<byte, object>(),
                OperationCode = GetOperationCode()
            };
        }

        public override void Execute()
        {
            // With no cached version the request goes to the server; otherwise the cached value is
            // answered at once and completion fires without a round trip.
            if (GameState.adnf == null)
            {
                base.Execute();
            }
            else
            {
                var answer = answerHandler as IServiceAnswer<gd>;
                if (answer != null && answer.succeed != null)
                {
                    answer.succeed(new gd(GameState.adnf));
                }
                // Completion fires even when no answer was set, so OnComplete listeners always see
                // true on the cached path.
                Complete();
            }
        }

        protected override void ReadResponse(OperationResponse response)
        {
            // Parameter 36 must hold a string-keyed table with a "CubeDB" entry; a missing key or
            // a different type throws here.
            var dictionary = (Dictionary<string, Hashtable>) response.Parameters[36];
            var hashtable = dictionary["CubeDB"];
            var num = Convert.ToSingle(hashtable["Version"]);
            // The version is cached before the answer runs, so later Execute calls skip the
            // server.
            GameState.adnf = new gd(num);
            var serviceAnswer = answerHandler as IServiceAnswer<gd>;
            // The success callback is deferred through OnSuccess rather than invoked here; it
            // wraps the cached value in a new gd each time.
            OnSuccess = delegate
            {
                if(serviceAnswer != null && serviceAnswer.succeed != null)
                {
                    serviceAnswer.succeed(new gd(GameState.adnf));
                }
            };
            Complete();
        }
        
        /// <summary>
        /// Marks the task finished at full progress and reports success to listeners; failures
        /// never reach this path.
        /// </summary>
        private void Complete()
        {
            SetDone(true);
            SetProgress(1f);
            if (_onComplete != null)
            {
                _onComplete(true);
            }
        }
    }
