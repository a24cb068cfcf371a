using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using DraleDex.LocalizableAttributes;

namespace DraleDex.Well.Path.Approach
{
    /// <summary>
    /// Пакет анализов взаимных размещений стволов скважин
    /// </summary>
    /// <remarks>
    /// Анализ возможных взаимных размещений, проводится для всех возможных пар стволов.
    /// </remarks>
    [ComVisible(true)]
    public class ApproachBundle : IApproachBundle
    {
        private readonly PathCollection _paths = new PathCollection();
        private readonly ApproachCollection _approaches = new ApproachCollection();

        private int _calculationsRemains;
        private int _calculationsCount;
        private ApproachOptions _options;
        private ExceptionDispatchInfo _error;
        

        /// <summary>
        /// Запускает расчет анализа для всей пачки стволов
        /// </summary>
        /// <param name="options">Опции для анализа, которых будут исспользоваться для всех анализов</param>
        /// <param name="progressHandler">Делегат процесса, куда будет поступать информация о количестве выполненных/невыполненных анализов.</param>
        public void Calc(ApproachOptions options, OneStepOfCalculations progressHandler)
        {
            if (options == null)
                throw new ArgumentNullException("options");

            _options = options;

            var count = _paths.Count;
            int ostApproach = 0;
            
            _calculationsRemains = 0;
            _calculationsCount = 0;
            _error = null;
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    if (ostApproach == _approaches.Count)
                        _approaches.Add(new Approach());
                    var api = _approaches[ostApproach];
                    
                    api.First = _paths[i];
                    api.Second = _paths[j];
                    api.Options = options;
                    
                    // A reused object may still carry the cancellation and done flags from an
                    // earlier run.
                    api._canceled = false;
                    api._done = false;
                    // The counter is raised before queueing, so a worker's decrement can never
                    // come before its increment.
                    Interlocked.Increment(ref _calculationsRemains);
                    _calculationsCount++;
                    ThreadPool.QueueUserWorkItem(ThreadProc, api);
                    ostApproach++;
                }
            }
            // Trims approaches left over from a run with more pairs.
            while (ostApproach < _approaches.Count)
                _approaches.RemoveAt(_approaches.Count - 1);


            // The handler receives finished and total counts. Returning true cancels unfinished
            // approaches, and waiting continues until every worker has returned.
            while (_calculationsRemains > 0)
            {
                Thread.Sleep(250);
                if (progressHandler!=null)
                    if (progressHandler(_calculationsCount - _calculationsRemains, _calculationsCount))
                        CancelResultCalculations();
            }
            // An approach that threw is reported here, on the caller's thread.
            if (_error != null)
                _error.Throw();
            // Filtering happens only after all workers have finished with the collection.
            if (options.SkipNonCritical)
                RemoveNonCritical();
        }

        /// <summary>
        /// Запускает расчет анализа для всех стволов относительно <paramref name="path"/>
        /// </summary>
        /// <param name="path">Ствол относительно которого надо сделать анализ</param>
        /// <param name="options">Опции для анализа, которых будут исспользоваться для всех анализов</param>
        /// <param name="progressHandler">Делегат процесса, куда будет поступать информация о количестве выполненных/невыполненных анализов.</param>
        public void Calc(WellPath path, ApproachOptions options, OneStepOfCalculations progressHandler)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            if (options == null)
                throw new ArgumentNullException("options");

            _options = options;

            int ostAppr = 0;
            
            _calculationsRemains = 0;
            _calculationsCount = 0;
            _error = null;

            
            // Paths are compared by reference. In every pair the given path is First.
            foreach (var wellPath in _paths)
            {
                if (wellPath == path)
                    continue;
                if (ostAppr == _approaches.Count)
                    _approaches.Add(new Approach());
                var api = _approaches[ostAppr];
                api.First=path;
                api.Second = wellPath;
                api.Options = options;

                api._canceled = false;
                api._done = false;
                Interlocked.Increment(ref _calculationsRemains);
                _calculationsCount++;
                ThreadPool.QueueUserWorkItem(ThreadProc, api);
                ostAppr++;
            }
            while (ostAppr < _approaches.Count)
                _approaches.RemoveAt(_approaches.Count - 1);


            while (_calculationsRemains > 0)
            {
                Thread.Sleep(250);
                if (progressHandler!=null)
                    if (progressHandler(_calculationsCount - _calculationsRemains, _calculationsCount))
                        CancelResultCalculations();
            }
            // An approach that threw is reported here, on the caller's thread.
            if (_error != null)
                _error.Throw();
            if (options.SkipNonCritical)
                RemoveNonCritical();

        }

        /// <summary>
        /// Удалит из коолекции анализов постоянно хранящихся расчетов, результаты, которые не находятся в критической области
        /// </summary>
        public void RemoveNonCritical()
        {
            int ostAppr = 0;
            while (ostAppr < _approaches.Count)
            {
                var approach = _approaches[ostAppr];
                if (approach.CriticalRanges.Count > 0)
                    ostAppr++;
                else
                    _approaches.RemoveAt(ostAppr);
            }
        }

        /// <summary>
        /// Only unfinished approaches are flagged. Their loops check the flag and stop early.
        /// </summary>
        private void CancelResultCalculations()
        {
            foreach (var approach in _approaches)
            {
                if (!approach.Done)
                    approach._canceled = true;
            }

        }

        private void ThreadProc(object data)
        {
            var api = (Approach)data;
            try
            {
                api.Calc();
            }
            catch (Exception e)
            {
                _error = ExceptionDispatchInfo.Capture(e);
            }
            finally
            {
                // Decremented after Calc returns or throws, which is what the polling loop in
                // Calc waits for.
                Interlocked.Decrement(ref _calculationsRemains);
            }
        }
        
        /// <summary>
        /// Коллекция стволов <see cref="WellPath">скважин</see>, по которым будет осуществляться анализ
        /// </summary>
        [LocalizableCategory(typeof(AttributeValues), "ApproachesCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachesPathsDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachesPathsDescription")]
        public PathCollection Paths { get { return _paths; } }

        /// <summary>
        /// Коллекция анализов <see cref="IApproach">связи взаимного размещения пар стволов</see>
        /// </summary>
        [LocalizableCategory(typeof(AttributeValues), "ApproachesCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachesResultsDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachesResultsDescription")]
        [TypeConverter(typeof(LocalizableCollectionTypeConverter))]
        public ApproachCollection Approaches { get { return _approaches; } }

        /// <summary>
        /// Опции, которые используются для всех анализов пачки шаблонов
        /// </summary>
        public ApproachOptions Options { get { return _options; } set { _options = value; } }
    }
}
