/*
 * Runs a minimax search with alpha-beta pruning over Board states and returns the chosen child of
 * the root. The root is a minimizing node for the computer, because Board's utility rises with the
 * user's lead. GetMinValue expands computer moves and GetMaxValue expands user moves, and each
 * calls the other with the depth lowered by one. Each child's Utility is overwritten with the
 * value backed up from below it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dots_And_Boxes.Concrete;
using Dots_And_Boxes.Helpers;

namespace Dots_And_Boxes.Algorithms
{
    class Minimax
    {
        /// <summary>
        /// These int bounds are widened to double and stand for an unbounded alpha and beta at the
        /// root.
        /// </summary>
        private const int NegativeInfinity = int.MinValue;
        private const int PositiveInfinity = int.MaxValue;

        public Board AlphaBeta(Board state, int depth)
        {
            // At depth 1, as Board calls it, every computer reply is scored by GetUtility and the
            // lowest one is chosen. Alpha never rises above its start, so nothing is pruned at
            // that depth.
            return this.GetMinValue(state, depth, NegativeInfinity, PositiveInfinity);
        }

        /// <summary>
        /// Returns the successor that reached the best value, carrying that value in its Utility,
        /// so AlphaBeta's caller reads the root move from its last-dated edge at any depth.
        /// </summary>
        private Board GetMaxValue(Board state, int depth, double alpha, double beta)
        {
            Board bestState = null;
            List<Board> successors = null;

            // Players alternate on every ply, so completing a box gives the mover no extra ply in
            // the search.
            if (state.IsTerminal() || depth == 0)
            {
                state.Utility = state.GetUtility();
                return state;
            }

            successors = state.GetSuccessors(PlayerType.User);
            for (int i = 0; i < successors.Count; i++)
            {
                Board maxState = GetMinValue(successors[i], depth - 1, alpha, beta);
                successors[i].Utility = maxState.Utility;
                alpha = Math.Max(alpha, maxState.Utility);
                // The strict comparison keeps the earliest successor among equal values, so a tie
                // goes to the first free edge in GetSuccessors' scan order.
                if (bestState == null)
                {
                    bestState = successors[i];
                }
                else if (maxState.Utility > bestState.Utility)
                {
                    bestState = successors[i];
                }
                // The minimizing parent already has an option no higher than alpha, and the
                // remaining children can only raise this node's value, so they cannot change the
                // parent's choice.
                if (alpha >= beta)
                {
                    return bestState;
                }
            }

            return bestState;
        }

        private Board GetMinValue(Board state, int depth, double alpha, double beta)
        {
            Board bestState = null;
            List<Board> successors = null;

            if (state.IsTerminal() || depth == 0)
            {
                state.Utility = state.GetUtility();
                return state;
            }

            successors = state.GetSuccessors(PlayerType.Computer);
            for (int i = 0; i < successors.Count; i++)
            {
                Board maxState = GetMaxValue(successors[i], depth - 1, alpha, beta);
                successors[i].Utility = maxState.Utility;
                beta = Math.Min(beta, maxState.Utility);
                if (bestState == null)
                {
                    bestState = successors[i];
                }
                else if (maxState.Utility < bestState.Utility)
                {
                    bestState = successors[i];
                }
                if (alpha >= beta)
                {
                    return bestState;
                }
            }

            return bestState;
        }
    }
}
