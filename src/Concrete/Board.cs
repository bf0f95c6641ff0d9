/*
 * Holds the game state: the edge grid, the 8x8 boxes, whose turn it is, both scores and a search
 * utility. A live move marks an edge, raises the edge count of each box beside it and scores any
 * box that reaches four. The computer's move comes from Minimax run on a clone. GetSuccessors
 * builds each child as a clone with one more edge, dated one tick after the latest edge, so
 * GetLastEdge can recover the chosen edge. Boxes are matched by Location and edges by their
 * indices in Edges, so the two grids must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dots_And_Boxes.Abstract;
using Dots_And_Boxes.Algorithms;
using Dots_And_Boxes.Helpers;

namespace Dots_And_Boxes.Concrete
{
    class Board : ICloneable
    {
        /// <summary>
        /// This is the number of edges that completes a box, and a box that reaches it is scored.
        /// </summary>
        private const int FullSquare = 4;
        /// <summary>
        /// The jagged grid has 17 rows. Even rows 0..16 hold the 8 horizontal edges of one dot row,
        /// and odd rows 1..15 hold the 9 vertical edges between two dot rows, 144 edges in all.
        /// </summary>
        private Edge[][] _edges;
        /// <summary>
        /// Boxes are indexed by (row, column), which matches each box's Location.
        /// </summary>
        private Box[,] _matrix;
        /// <summary>
        /// Clones share this instance, because MemberwiseClone copies the reference.
        /// </summary>
        private Minimax _algorithm;
        private PlayerType _turn;
        private int _userScore;
        private int _computerScore;
        /// <summary>
        /// This holds the value Minimax backs up for the state, and each search overwrites it.
        /// </summary>
        private double _utility;

        public Edge[][] Edges
        {
            get { return _edges; }
            set { _edges = value; }
        }

        public Box[,] Boxes
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        public PlayerType Turn
        {
            get { return _turn; }
            set { _turn = value; }
        }

        public int UserScore
        {
            get { return _userScore; }
            set { _userScore = value; }
        }

        public int ComputerScore
        {
            get { return _computerScore; }
            set { _computerScore = value; }
        }

        public double Utility
        {
            get { return _utility; }
            set { _utility = value; }
        }

        /// <summary>
        /// Only the arrays are allocated here. Every edge and box slot stays null until MainWindow
        /// fills it, and Clone, GetLastEdge and the box scans dereference every slot.
        /// </summary>
        public Board()
        {
            _edges = new Edge[17][];
            InitializeEdges(_edges);
            _matrix = new Box[8, 8];
            _algorithm = new Minimax();
            _utility = 0;
        }

        private void InitializeEdges(Edge[][] edges)
        {
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                edges[index] = new Edge[8];
                index += 2;
            }

            index = 1;
            for (int i = 0; i < 8; i++)
            {
                edges[index] = new Edge[9];
                index += 2;
            }
        }

        /// <summary>
        /// Acts only on the user's turn. The turn passes to the computer only if no box was
        /// completed, so completing one leaves the user to move again.
        /// </summary>
        public void PerformMove(User user, Edge edge)
        {
            int oldScore = user.Score;

            if (_turn == PlayerType.User)
            {
                edge.Player = _turn;
                edge.Background = System.Windows.Media.Brushes.Red;
                edge.Date = DateTime.Now;
                // Marks the grid entry at the edge's indices even if it is a different object from
                // edge.
                _edges[edge.Location.X][edge.Location.Y].Player = edge.Player;

                List<Box> boxes = GetBoxes(edge);
                if (boxes.Count != 0)
                {
                    Box box = null;
                    for (int k = 0; k < boxes.Count; k++)
                    {
                        box = boxes[k];
                        // The count is raised before UpdateBox checks it, so the edge that brings
                        // a box to four is the one that scores it.
                        box.NumberOfEdges++;
                        UpdateBox(box, _turn, user);
                    }
                }

                if (oldScore == user.Score)
                {
                    _turn = PlayerType.Computer;
                }
            }
        }

        /// <summary>
        /// The search runs one ply on a clone with the current scores copied in, because the
        /// utility reads the scores. The live board is changed only afterwards. The turn is not
        /// changed here, because edgeButton_Click repeats the call and resets the turn itself.
        /// </summary>
        public void PerformMove(User user, Computer computer)
        {
            Board state = this.Clone();
            state.UserScore = user.Score;
            state.ComputerScore = computer.Score;

            Board nextState = _algorithm.AlphaBeta(state, 1);
            Edge edge = nextState.GetLastEdge(nextState.Edges);

            if (_turn == PlayerType.Computer)
            {
                // edge is a clone taken from the search board; the move is made on the live edge.
                edge = _edges[edge.Location.X][edge.Location.Y];
                edge.Player = _turn;
                edge.Background = System.Windows.Media.Brushes.Blue;
                edge.Date = DateTime.Now;

                List<Box> boxes = GetBoxes(edge);
                if (boxes.Count != 0)
                {
                    Box box = null;
                    for (int k = 0; k < boxes.Count; k++)
                    {
                        box = boxes[k];
                        box.NumberOfEdges++;
                        UpdateBox(box, _turn, computer);
                    }
                }
            }
        }

        /// <summary>
        /// Works like the search move but picks a free edge at random. The scores are copied only
        /// after the successors are built, and they do not affect the pick.
        /// </summary>
        public void PerformRandomMove(User user, Computer computer)
        {
            Board state = this.Clone();
            List<Board> successors = state.GetSuccessors(PlayerType.Computer);
            state.UserScore = user.Score;
            state.ComputerScore = computer.Score;

            Random random = new Random();
            Board nextState = successors[random.Next(0, successors.Count)];
            Edge edge = nextState.GetLastEdge(nextState.Edges);

            if (_turn == PlayerType.Computer)
            {
                edge = _edges[edge.Location.X][edge.Location.Y];
                edge.Player = _turn;
                edge.Background = System.Windows.Media.Brushes.Blue;
                edge.Date = DateTime.Now;

                List<Box> boxes = GetBoxes(edge);
                if (boxes.Count != 0)
                {
                    Box box = null;
                    for (int k = 0; k < boxes.Count; k++)
                    {
                        box = boxes[k];
                        box.NumberOfEdges++;
                        UpdateBox(box, _turn, computer);
                    }
                }
            }
        }

        /// <summary>
        /// For each point in edge.Boxes, scans the whole matrix for a box with an equal Location.
        /// MainWindow gives each edge one or two points, so at most that many boxes come back, in
        /// edge.Boxes order.
        /// </summary>
        private List<Box> GetBoxes(Edge edge)
        {
            List<Box> boxes = new List<Box>();
            foreach (System.Drawing.Point location in edge.Boxes)
            {
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        if (_matrix[i, j].Location == location)
                        {
                            boxes.Add(_matrix[i, j]);
                        }
                    }
                }
            }
            return boxes;
        }

        /// <summary>
        /// Does nothing until the box has four edges. It then colours and labels the box for the
        /// mover, adds one to that player's score and records the box's owner, which IsTerminal and
        /// IsLastPlay read.
        /// </summary>
        private void UpdateBox(Box box, PlayerType turn, Player player)
        {
            if (box.NumberOfEdges == FullSquare)
            {
                box.IsEnabled = true;
                switch (turn)
                {
                    case PlayerType.Computer:
                        box.Background = System.Windows.Media.Brushes.Blue;
                        box.Content = "C";
                        break;
                    case PlayerType.User:
                        box.Background = System.Windows.Media.Brushes.Red;
                        box.Content = "U";
                        break;
                }
                player.Score++;
                _matrix[box.Location.X, box.Location.Y].Player = turn;
            }
        }

        /// <summary>
        /// Builds one successor per free edge, scanning horizontal rows first and then vertical
        /// ones, each row left to right. This order is how Minimax breaks ties. The list is empty
        /// when no edge is free, and this board is left unchanged.
        /// </summary>
        public List<Board> GetSuccessors(PlayerType player)
        {
            List<Board> successors = null;
            Board state = this.Clone();

            if (state != null)
            {
                successors = new List<Board>();
                // The latest-dated edge is never offered as a move, and the new edge is dated from
                // it.
                Edge currentEdge = GetLastEdge(state.Edges);
                for (int i = 0; i < 17; i += 2)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        SetEdgeToBoard(player, successors, state, currentEdge, i, j);
                    }
                }

                for (int i = 1; i < 16; i += 2)
                {
                    for (int j = 0; j < 9; j++)
                    {
                        SetEdgeToBoard(player, successors, state, currentEdge, i, j);
                    }
                }
            }

            return successors;
        }

        private void SetEdgeToBoard(PlayerType player, List<Board> successors, Board state, Edge currentEdge, int i, int j)
        {
            // Each candidate gets its own copy of the boxes, so the counts it raises stay out of
            // the other successors.
            Box[,] matrix = state.Clone().Boxes;
            if (currentEdge != state.Edges[i][j] && state.Edges[i][j].Player == PlayerType.None)
            {
                Edge edge = state.Edges[i][j].Clone();
                edge.Player = player;
                // One tick after the board's last edge, so GetLastEdge finds it whatever the
                // clock's step.
                edge.Date = currentEdge.Date.AddTicks(1);
                int userScore = state.UserScore;
                int computerScore = state.ComputerScore;

                // GetBoxes reads this board's matrix, which has the same counts as state because
                // state is its clone. Each box is cloned before its count is raised, so neither
                // board changes.
                List<Box> boxes = GetBoxes(edge);
                if (boxes.Count != 0)
                {
                    Box box = null;
                    for (int k = 0; k < boxes.Count; k++)
                    {
                        box = boxes[k].Clone();
                        box.NumberOfEdges++;
                        // Example: a three-edge box reaches four, and the mover's score in this
                        // successor rises by one. The box's owner is left unset here.
                        if (box.NumberOfEdges == FullSquare)
                        {
                            switch (player)
                            {
                                case PlayerType.Computer:
                                    computerScore++;
                                    break;
                                case PlayerType.User:
                                    userScore++;
                                    break;
                            }
                        }
                        matrix[box.Location.X, box.Location.Y] = box;
                    }
                }

                SetBoardToSuccessors(successors, state, i, j, matrix, edge, userScore, computerScore);
            }
        }

        /// <summary>
        /// Clones state again so each successor owns its edges, then places the new edge at (i, j)
        /// and attaches the updated boxes and scores.
        /// </summary>
        private static void SetBoardToSuccessors(List<Board> successors, Board state, int i, int j, Box[,] matrix, Edge edge, int userScore, int computerScore)
        {
            Board board = state.Clone();
            board.UserScore = userScore;
            board.ComputerScore = computerScore;
            board.Edges[i][j] = edge;
            board.Boxes = matrix;
            successors.Add(board);
        }

        public double GetUtility()
        {
            int userScore = this.UserScore;
            int computerScore = this.ComputerScore;
            int threeSidedBoxes = GetNumberOfSquares(this.Boxes, 3);
            int twoSidedBoxes = GetNumberOfSquares(this.Boxes, 2);
            int oneSidedBoxes = GetNumberOfSquares(this.Boxes, 1);

            // A positive value favours the user and a negative one the computer, which minimizes.
            // Example: user 3, computer 5, two three-sided, four two-sided and one one-sided box
            // give 6 - 10 + 1.5 - 2 + 0.25 = -4.25.
            return 2 * userScore - 2 * computerScore + 0.75 * threeSidedBoxes - 0.50 * twoSidedBoxes + 0.25 * oneSidedBoxes;
        }

        private int GetNumberOfSquares(Box[,] boxes, int numberOfLines)
        {
            int count = 0;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (boxes[i, j].NumberOfEdges == numberOfLines)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns true once every box has an owner, and UpdateBox sets owners only on the live
        /// board.
        /// </summary>
        public bool IsTerminal()
        {
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (_matrix[i, j].Player == PlayerType.None)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when exactly one box is unowned and it already has three edges, so the next
        /// edge on it ends the game.
        /// </summary>
        public bool IsLastPlay()
        {
            int count = CountUnselectedBoxes();
            if (count == 1)
            {
                Box box = GetFirstUnselectedBox();
                if (box.NumberOfEdges == 3)
                {
                    return true;
                }
            }

            return false;
        }

        private int CountUnselectedBoxes()
        {
            int count = 0;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (_matrix[i, j].Player == PlayerType.None)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        private Box GetFirstUnselectedBox()
        {
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (_matrix[i, j].Player == PlayerType.None)
                    {
                        return _matrix[i, j];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the edge with the latest Date. Because the comparison is strict, a tie goes to
        /// the earliest edge in scan order, and [0][0] is returned if no edge is later than it.
        /// </summary>
        public Edge GetLastEdge(Edge[][] currentEdges)
        {
            Edge edge = currentEdges[0][0];

            for (int i = 0; i < 17; i += 2)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (edge.Date < currentEdges[i][j].Date)
                    {
                        edge = currentEdges[i][j];
                    }
                }
            }

            for (int i = 1; i < 16; i += 2)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (edge.Date < currentEdges[i][j].Date)
                    {
                        edge = currentEdges[i][j];
                    }
                }
            }

            return edge;
        }

        /// <summary>
        /// Returns null on a tie, which covers equal scores and also calls with no players or one
        /// player. Otherwise the highest score wins, and the first listed wins among equal highs.
        /// </summary>
        public Player GetWinner(params Player[] players)
        {
            if (IsATie(players))
            {
                return null;
            }
            Player winner = players[0];
            for (int i = 1; i < players.Length; i++)
            {
                if (winner.Score < players[i].Score)
                {
                    winner = players[i];
                }
            }

            return winner;
        }

        private bool IsATie(Player[] players)
        {
            for (int i = 1; i < players.Length; i++)
            {
                if (players[0].Score != players[i].Score)
                {
                    return false;
                }
            }

            return true;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public Board Clone()
        {
            // MemberwiseClone copies the turn, scores and utility. The edge and box arrays are
            // then rebuilt from per-element Clone calls, so replacing entries in the copy leaves
            // this board's arrays as they were.
            Board board = (Board)this.MemberwiseClone();
            Box[,] matrix = new Box[8, 8];
            Edge[][] edges = new Edge[17][];

            for (int i = 0; i < 17; i += 2)
            {
                edges[i] = new Edge[8];
                for (int j = 0; j < 8; j++)
                {
                    edges[i][j] = board.Edges[i][j].Clone();
                }
            }
            for (int i = 1; i < 16; i += 2)
            {
                edges[i] = new Edge[9];
                for (int j = 0; j < 9; j++)
                {
                    edges[i][j] = board.Edges[i][j].Clone();
                }
            }
            board.Edges = edges;

            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    matrix[i, j] = board.Boxes[i, j].Clone();
                }
            }
            board.Boxes = matrix;

            return board;
        }
    }
}
